using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TELRAVIO.Data.Dxf;
using TELRAVIO.Data.Pattern;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>Job 4: DXF thumbnails.</summary>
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
    }
}
