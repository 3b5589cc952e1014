using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TELRAVIO.Data;
using TELRAVIO.Data.Dxf;
using TELRAVIO.Data.Pattern;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>DXF thumbnails.</summary>
    public class DxfTests
    {
        /// <summary>A DXF file: $ACADVER in the header, then the entities given as group code / value pairs.</summary>
        public static byte[] Dxf(string pVersion, params object[] pEntities)
        {
            StringBuilder text = new StringBuilder();
            object[] head = { 0, "SECTION", 2, "HEADER", 9, "$ACADVER", 1, pVersion, 0, "ENDSEC", 0, "SECTION", 2, "ENTITIES" };
            foreach (object[] part in new[] { head, pEntities, new object[] { 0, "ENDSEC", 0, "EOF" } })
            {
                for (int i = 0; i < part.Length; i++)
                {
                    text.Append(part[i]).Append("\n");
                }
            }
            return Encoding.ASCII.GetBytes(text.ToString());
        }

        public static object[] Line(double pX1, double pY1, double pX2, double pY2)
        {
            return new object[] { 0, "LINE", 8, "0", 10, pX1, 20, pY1, 11, pX2, 21, pY2 };
        }

        public static object[] Concat(params object[][] pParts)
        {
            return pParts.SelectMany(p => p).ToArray();
        }

        public static List<Block> BlocksOf(DxfBlock pBlock)
        {
            return (List<Block>)typeof(DxfBlock).GetField("mBlocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pBlock);
        }

        [Fact]
        public void FolderWithADxfFileShowsItsThumbnailWithChainedBlocks()
        {
            using (TestFolder folder = new TestFolder())
            using (Main main = Ui.ShowMain())
            {
                // two lines joined end to start, one joined end to end (reversed), one apart
                folder.Write("shape.dxf", Dxf("AC1015", Concat(Line(0, 0, 50, 0), Line(50, 0, 50, 30), Line(0, 0, 50, 30), Line(100, 100, 120, 100))));

                main.mTreeView_SelectedNode(folder.Path);

                DxfBlock thumbnail = Ui.Find<DxfBlock>(main).Single();
                List<Block> blocks = BlocksOf(thumbnail);
                Assert.Equal(new[] { 3, 1 }, blocks.Select(b => b.Data.Count));
                Assert.True(blocks[0].Data[2].IsReversal);
                List<string> labels = Ui.Find<Label>(thumbnail).Select(l => l.Text).ToList();
                Assert.Contains("shape.dxf", labels);
                Assert.Contains("AC1015", labels);
            }
        }
    
        /// <summary>The blocks AnalysDXF makes of pPairs (group code / value pairs), as PictureBoxEx asks for them.</summary>
        private static int analyse(out List<Block> pBlocks, params object[] pPairs)
        {
            List<DxfData> data = new List<DxfData>();
            for (int i = 0; i < pPairs.Length; i += 2)
            {
                data.Add(new DxfData((int)pPairs[i], Convert.ToString(pPairs[i + 1], CultureInfo.InvariantCulture)));
            }
            pBlocks = new List<Block>();
            return new AnalysDXF(data).GetBlocks(3, 2, ref pBlocks);
        }

        private static object[] entities(params object[][] pEntities)
        {
            return Concat(new object[] { 0, "SECTION", 2, "ENTITIES" }, Concat(pEntities), new object[] { 0, "ENDSEC", 0, "EOF" });
        }

        private static string extents(Block pBlock)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.0} {1:0.0} {2:0.0} {3:0.0}", pBlock.Min.X, pBlock.Min.Y, pBlock.Max.X, pBlock.Max.Y);
        }

        [Fact]
        public void InsertPlacesTheBlockAndNestingBeyondTheLimitIsRefused()
        {
            object[] blocks = { 0, "SECTION", 2, "BLOCKS",
                                0, "BLOCK", 8, "0", 2, "B", 10, 0, 20, 0, 0, "LINE", 8, "0", 10, 0, 20, 0, 11, 10, 21, 0, 0, "ENDBLK",
                                0, "BLOCK", 8, "0", 2, "SELF", 10, 0, 20, 0, 0, "INSERT", 8, "0", 2, "SELF", 10, 1, 20, 1, 0, "ENDBLK",
                                0, "ENDSEC" };
            List<Block> result;

            Assert.Equal(0, analyse(out result, Concat(blocks, entities(new object[] { 0, "INSERT", 8, "0", 2, "B", 10, 100, 20, 50 }))));
            Assert.Equal("100.0 50.0 110.0 50.0", extents(result.Single()));
            Assert.NotEqual(0, analyse(out result, Concat(blocks, entities(new object[] { 0, "INSERT", 8, "0", 2, "SELF", 10, 0, 20, 0 }))));

            // turned a quarter: B alone, and B turned inside TURNED, which is turned again
            object[] turned = { 0, "SECTION", 2, "BLOCKS", 0, "BLOCK", 8, "0", 2, "TURNED", 10, 0, 20, 0,
                                0, "INSERT", 8, "0", 2, "B", 10, 20, 20, 0, 50, 90, 0, "ENDBLK", 0, "ENDSEC" };
            Assert.Equal(0, analyse(out result, Concat(blocks, entities(new object[] { 0, "INSERT", 8, "0", 2, "B", 10, 100, 20, 50, 50, 90 }))));
            Assert.Equal("100.0 50.0 100.0 60.0", extents(result.Single()));
            Assert.Equal(0, analyse(out result, Concat(blocks, turned, entities(new object[] { 0, "INSERT", 8, "0", 2, "TURNED", 10, 0, 20, 0, 50, 90 }))));
            Assert.Equal("-10.0 20.0 0.0 20.0", extents(result.Single()));
        }

        [Fact]
        public void ArcsAndBulgesSpanTheirSweep()
        {
            List<Block> result;
            object[] arc = { 0, "ARC", 8, "0", 10, 0, 20, 0, 40, 10, 50, 270, 51, 90 };           // through 0 degrees
            object[] circle = { 0, "CIRCLE", 8, "1", 10, 50, 20, 0, 40, 5 };
            object[] bulge = { 0, "LWPOLYLINE", 8, "2", 90, 2, 70, 0, 10, 100, 20, 0, 42, 1, 10, 110, 20, 0 }; // a half circle, counterclockwise

            Assert.Equal(0, analyse(out result, entities(arc, circle, bulge)));

            Assert.Equal(new[] { "0.0 -10.0 10.0 10.0", "45.0 -5.0 55.0 5.0", "100.0 -5.0 110.0 0.0" }, result.Select(extents));
        }

        [Fact]
        public void TheThreeKindsOfSplinesRunFromTheirFirstToTheirLastControlPoint()
        {
            List<Block> result;
            object[] quadratic = { 0, "SPLINE", 8, "0", 70, 8, 72, 6, 73, 3, 74, 0, 40, 0, 40, 0, 40, 0, 40, 1, 40, 1, 40, 1,
                                   10, 0, 20, 0, 10, 5, 20, 10, 10, 10, 20, 0 };
            object[] bezier = { 0, "SPLINE", 8, "1", 70, 8, 72, 8, 73, 4, 74, 0, 40, 0, 40, 0, 40, 0, 40, 0, 40, 1, 40, 1, 40, 1, 40, 1,
                                10, 100, 20, 0, 10, 100, 20, 10, 10, 110, 20, 10, 10, 110, 20, 0 };
            object[] bspline = { 0, "SPLINE", 8, "2", 70, 8, 72, 9, 73, 5, 74, 0, 40, 0, 40, 0, 40, 0, 40, 0, 40, 1, 40, 2, 40, 2, 40, 2, 40, 2,
                                 10, 200, 20, 0, 10, 200, 20, 10, 10, 210, 20, 10, 10, 220, 20, 10, 10, 220, 20, 0 };

            object[] quadratic4 = { 0, "SPLINE", 8, "3", 70, 8, 72, 7, 73, 4, 74, 0, 40, 0, 40, 0, 40, 0, 40, 1, 40, 2, 40, 2, 40, 2,
                                    10, 300, 20, 0, 10, 300, 20, 10, 10, 310, 20, 10, 10, 310, 20, 0 };
            object[] clamped = { 0, "SPLINE", 8, "4", 70, 8, 72, 9, 73, 5, 74, 0, 40, 0, 40, 0, 40, 0, 40, 0, 40, 30, 40, 60, 40, 60, 40, 60, 40, 60,
                                 10, 400, 20, 0, 10, 400, 20, 10, 10, 410, 20, 10, 10, 420, 20, 10, 10, 430, 20, 0 };   // steps reach the last knot
            object[] fitOnly = { 0, "SPLINE", 8, "5", 70, 8, 72, 0, 73, 0, 74, 3, 11, 500, 21, 0, 11, 505, 21, 5, 11, 510, 21, 0 };

            Assert.Equal(0, analyse(out result, entities(quadratic, bezier, bspline, quadratic4, clamped, fitOnly)));

            Assert.Equal(new[] { "0.0 0.0 10.0 5.0", "100.0 0.0 110.0 7.5", "200.0 0.0 220.0 10.0", "300.0 0.0 310.0 10.0", "400.0 0.0 430.0 10.0" },
                         result.Select(extents));
        }

        [Fact]
        public void AClosed3DPolylineEndsWhereItStarts()
        {
            List<Block> result;
            object[] polyline = { 0, "POLYLINE", 8, "0", 66, 1, 70, 9,
                                  0, "VERTEX", 8, "0", 10, 0, 20, 0, 70, 32, 0, "VERTEX", 8, "0", 10, 10, 20, 0, 70, 32,
                                  0, "VERTEX", 8, "0", 10, 10, 20, 10, 70, 32, 0, "SEQEND" };

            Assert.Equal(0, analyse(out result, entities(polyline)));

            DxfBase data = result.Single().Data.Single();
            Assert.Equal(new[] { 0f, 0f }, new[] { data.Ending.X, data.Ending.Y });
        }
    }
}
