/*
 * Builds G, A and E pattern files byte by byte, writes them into a TestFolder and checks what the
 * program makes of them: the thumbnails Main lists for a folder, the details window of one
 * thumbnail, and that malformed files are not read. G builds one 8-byte record, GFile puts a
 * 64-byte header in front of the records, and EFile wraps A data in its own header and table.
 * GData and AData return fixed data that ThumbnailTests also reuses, so changing them changes what
 * those tests expect too.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRAVIO.Data.Pattern;
using TELRAVIO.Properties;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>Pattern thumbnails of G, A, BA and E files, and their details.</summary>
    public class PatternTests
    {
        /// <summary>A G record as it lies in a G file: command bytes 0-3, then X and Y big-endian.</summary>
        public static byte[] G(byte pCommand0, byte pCommand1, byte pPitch, short pX, short pY)
        {
            // X and Y are written high byte first, and each cast keeps only the low 8 bits. For pX
            // = -300 (0xFED4), pX >> 8 is -2 and gives 0xFE, and (byte)pX gives 0xD4.
            return new byte[] { pCommand0, pCommand1, 0, pPitch, (byte)(pX >> 8), (byte)pX, (byte)(pY >> 8), (byte)pY };
        }

        /// <summary>A G file: the header (G size, table number, thickness, version X120), then the G records.</summary>
        public static byte[] GFile(params byte[][] pRecords)
        {
            byte[] data = pRecords.SelectMany(r => r).ToArray();
            byte[] head = new byte[64];
            // The data size goes high byte first into bytes 4 and 5. GData's six 8-byte records
            // give 48, so byte 4 is 0 and byte 5 is 48, which is the G size the details test
            // expects. Data longer than 65535 bytes would lose its higher bits here.
            head[4] = (byte)(data.Length >> 8);
            head[5] = (byte)data.Length;
            head[43] = 2;       // table number 2 (shown as 3)
            head[51] = 15;      // material thickness
            "X120".Select(c => (byte)c).ToArray().CopyTo(head, 60);
            return head.Concat(data).ToArray();
        }

        /// <summary>The G data of the tests: a sewn line, a move, a line back, a code, an unsplit line, the end.</summary>
        public static byte[] GData()
        {
            // The final record is the end code. BrokenPatternFilesGetNoThumbnail cuts or replaces
            // exactly the last 8 bytes, so this record must stay last and stay 8 bytes long.
            return GFile(G(0x00, 0, 30, 300, 0), G(0x80, 0, 0, 0, 200), G(0x00, 0, 30, -300, 0),
                         G(0x01, 0x02, 0, 0, 0), G(0x00, 0, 0, 0, -200), G(0x01, 0x1F, 0, 0, 0));
        }

        /// <summary>A data: four sewn stitches, a move, a code and the end, 4 bytes a record.</summary>
        public static byte[] AData()
        {
            // The array is 28 bytes, which is seven 4-byte records. EFile sizes its table from
            // that record count.
            return new byte[] { 1, 0, 50, 0, 1, 0, 0, 50, 3, 0, 30, 30, 1, 0, 206, 0, 2, 0, 0, 0, 1, 0, 0, 206, 0x1F, 0, 0, 0 };
        }

        /// <summary>An E file holding pA: header (B size, A size little-endian, table number 4), B data, the 2-byte table, the A records.</summary>
        public static byte[] EFile(byte[] pA)
        {
            byte[] head = new byte[64];
            byte[] b = new byte[16];
            // Only the low byte of each size is written. That is enough for the 16 bytes of B data
            // and for A data up to 255 bytes; for AData, byte 8 is 28.
            head[4] = (byte)b.Length;
            head[8] = (byte)pA.Length;
            head[46] = 4;
            "X120".Select(c => (byte)c).ToArray().CopyTo(head, 60);
            // The table takes 2 bytes per 4-byte A record. AData's 7 records give 14 bytes, so the
            // file is 64 + 16 + 14 + 28 = 122 bytes.
            return head.Concat(b).Concat(new byte[pA.Length / 4 * 2]).Concat(pA).ToArray();
        }

        /// <summary>
        /// Counts the pixels of the block's single PictureBox image that are neither fully
        /// transparent nor pure black. An image that is empty or black throughout counts 0, which
        /// the first test treats as not drawn.
        /// </summary>
        private static int drawnPixels(PatternBlock pBlock)
        {
            Bitmap image = (Bitmap)Ui.Find<PictureBox>(pBlock).Single().Image;
            int count = 0;
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    Color color = image.GetPixel(x, y);
                    if (0 < color.A && (0 < color.R || 0 < color.G || 0 < color.B))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        [Fact]
        public void FolderShowsTheFourKindsOfPatternFilesDrawnWithTheirFacts()
        {
            using (TestFolder folder = new TestFolder())
            using (Main main = Ui.ShowMain())
            {
                folder.Write("PATG.123.ptg", GData());
                folder.Write("PATA.150", AData());
                folder.Write("PATB.450", AData());
                folder.Write("PATE.650", EFile(AData()));
                // readme.txt is not a pattern file and must get no block, which the check of the
                // block names below confirms.
                folder.Write("readme.txt", new byte[] { 1, 2, 3 });

                // Loads the folder's thumbnails directly, without expanding the tree as
                // Ui.SelectFolder does.
                main.mTreeView_SelectedNode(folder.Path);

                string st = Resources.Text_PatternDetailed_UnitStitches;
                // Blocks are keyed by file name, so ToDictionary throws if two blocks show the
                // same file.
                Dictionary<string, PatternBlock> blocks = Ui.Find<PatternBlock>(main).ToDictionary(b => b.mFullFileName);
                Assert.Equal(new[] { "PATA.150", "PATB.450", "PATE.650", "PATG.123.ptg" }, blocks.Keys.OrderBy(k => k));
                // Each row gives the file, then its type, actual stitches and total stitches.
                // PATB.450 holds the same bytes as PATA.150 yet is expected as BA, so only the
                // name tells the two apart.
                string[][] facts =
                {
                    new[] { "PATG.123.ptg", "G", "21" + st, "24" + st },
                    new[] { "PATA.150", "A", "4" + st, "7" + st },
                    new[] { "PATB.450", "BA", "4" + st, "7" + st },
                    new[] { "PATE.650", "E", "4" + st, "7" + st },
                };
                foreach (string[] fact in facts)
                {
                    PatternBlock block = blocks[fact[0]];
                    Assert.Equal(fact.Skip(1), new[] { block.mType, block.mActualStitches, block.mTotalStitches });
                    // A block can have the right facts and still have drawn nothing, so the image
                    // is checked separately.
                    Assert.True(0 < drawnPixels(block), fact[0] + " is not drawn");
                }
            }
        }

        [Fact]
        public void DetailsButtonListsThePatternDetails()
        {
            using (TestFolder folder = new TestFolder())
            using (Main main = Ui.ShowMain())
            {
                string file = folder.Write("PATG.123.ptg", GData());
                main.mTreeView_SelectedNode(folder.Path);
                PatternBlock block = Ui.Find<PatternBlock>(main).Single();
                ToolStripItem details = Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Detailed);

                List<string[]> rows = null;
                string title = null;
                // The single handler reads the title and the list of the window opened by the
                // click, then closes it, before PerformClick returns. WithDialogs then asserts
                // that exactly one window was handled.
                Ui.WithDialogs(details.PerformClick, dialog =>
                {
                    title = dialog.Text;
                    rows = Ui.Find<ListView>(dialog).Single().Items.Cast<ListViewItem>()
                        .Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text }).ToList();
                    dialog.Close();
                });

                string byteUnit = Resources.Text_PatternDetailed_UnitByte;
                Assert.Equal(Resources.Text_PatternDetailed_Title, title);
                // The expected date comes from DateTime.ToString in the current culture, so it
                // follows the machine's date format.
                Assert.Equal(new[]
                {
                    new[] { Resources.Text_PatternDetailed_PatternNo, "123" },
                    new[] { Resources.Text_PatternDetailed_PatternName, "PATG" },
                    new[] { Resources.Text_PatternDetailed_Type, "G" },
                    new[] { Resources.Text_PatternDetailed_TotalStitches, "24" + Resources.Text_PatternDetailed_UnitStitches },
                    new[] { Resources.Text_PatternDetailed_ActualStitches, "21" + Resources.Text_PatternDetailed_UnitStitches },
                    new[] { Resources.Text_PatternDetailed_Date, File.GetLastWriteTime(file).ToString() },
                    new[] { Resources.Text_PatternDetailed_DataSize_G, "48" + byteUnit },
                    new[] { Resources.Text_PatternDetailed_DataSize_A, "144" + byteUnit },
                    new[] { Resources.Text_PatternDetailed_DataVer, "X120" },
                    new[] { Resources.Text_PatternDetailed_MaterialThickness, "15" },
                    new[] { Resources.Text_PatternDetailed_TableNo, "3" },
                }, rows);
            }
        }

        [Fact]
        public void BrokenPatternFilesGetNoThumbnail()
        {
            using (TestFolder folder = new TestFolder())
            {
                byte[] g = GData();
                byte[] a = AData();
                byte[][] broken =
                {
                    g.Concat(new byte[] { 0 }).ToArray(),                      // G: size disagrees with the header
                    a.Take(a.Length - 4).Concat(new byte[] { 0, 0, 0, 0 }).ToArray(), // A: record code 0
                    a.Take(a.Length - 4).ToArray(),                            // A: no end code
                    g.Take(g.Length - 8).Concat(new byte[8]).ToArray(),        // G: a zero record before the end
                };
                // Names pair with the broken contents by index, one file per case.
                string[] names = { "BADG.124.ptg", "BADA.151", "BADA.152", "BADG.125.ptg" };
                for (int i = 0; i < names.Length; i++)
                {
                    // The block is built directly, without a Main window, so only the reading of
                    // the file decides PatDataType.
                    PatternBlock block = new PatternBlock(i, folder.Write(names[i], broken[i]), 200, 300);
                    Assert.True(PatternBlock.PatternDataType.None == block.PatDataType, names[i] + " was read");
                }
            }
        }
    }
}
