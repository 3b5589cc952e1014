/*
 * Starts the built program as a separate mono process and checks that it opens its main window,
 * and that it shows an Error window when gardatia32_g2.dll is replaced by another DLL. A third
 * test checks that Main's tree lists the desktop and the ready drives.
 */
using System.IO;
using System.Linq;
using TELRAVIO.Properties;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>The start.</summary>
    public class StartTests
    {
        [Fact]
        public void StartChecksTheDllVersionsAndShowsTheMainWindow()
        {
            using (ProgramRun program = new ProgramRun(Ui.OutputDir))
            {
                Assert.NotNull(program.WaitForWindow("^TELRAVIO$"));
            }
        }

        [Fact]
        public void StartRefusesAGardatiaDllOfAnotherVersion()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string file in Directory.GetFiles(Ui.OutputDir))
                {
                    File.Copy(file, folder.File(Path.GetFileName(file)));
                }
                // Overwrites the copied gardatia32_g2.dll with a different DLL from the output, so
                // the version check at start meets a file that does not match.
                File.Copy(folder.File("DragDropController.dll"), folder.File("gardatia32_g2.dll"), true);

                using (ProgramRun program = new ProgramRun(folder.Path))
                {
                    Assert.NotNull(program.WaitForWindow("^Error$"));
                }
            }
        }

        [Fact]
        public void MainShowsDesktopAndTheDrivesInTheTree()
        {
            using (Main main = Ui.ShowMain())
            {
                int drives = Directory.GetLogicalDrives().Count(d => new DriveInfo(d).IsReady);
                Assert.Equal(Resources.Text_Tree_DeskTop, main.TreeView.Nodes[0].Text);
                // Expects one node for the desktop plus one for each ready drive; drives that are
                // not ready get no node.
                Assert.Equal(1 + drives, main.TreeView.Nodes.Count);
            }
        }
    }
}
