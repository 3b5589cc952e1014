using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELRAVIO.Step;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>Jobs 13 and 14: the STEP/SET grid.</summary>
    public class StepListTests
    {
        public static DataGridViewEx Grid(Main pMain)
        {
            return Ui.Find<DataGridViewEx>(pMain).Single();
        }

        public static void Press(Control pControl, Keys pKeys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pControl, new object[] { new KeyEventArgs(pKeys) });
        }

        public static void Select(DataGridViewEx pGrid, params string[] pNames)
        {
            pGrid.ClearSelection();
            foreach (DataGridViewRow row in pGrid.Rows)
            {
                row.Selected = pNames.Contains(row.Cells["mName"].Value as string);
            }
        }

        [Fact]
        public void DelRemovesTheSelectedFilesWithTheirCompanionsAndRows()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string name in new[] { "STEP1.stp", "STEP1.bin", "SET1.dsg", "SET1.dsk", "KEEP.stp", "KEEP.bin" })
                {
                    folder.Write(name, new byte[] { 0x30, 0x31, 0x32, 0x33 });
                }
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    DataGridViewEx grid = Grid(main);
                    Select(grid, "STEP1", "SET1");

                    Press(grid, Keys.Delete);

                    Assert.Equal(new[] { "KEEP.bin", "KEEP.stp" }, Directory.GetFiles(folder.Path).Select(Path.GetFileName).OrderBy(n => n));
                    Assert.Equal(new[] { "KEEP" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["mName"].Value));
                }
            }
        }
    }
}
