/*
 * Tests that drive the main window's folder tree through the shared Ui helpers. Each test builds a
 * temporary folder of pattern, DXF and STEP files, opens Main, then selects or expands tree nodes,
 * fakes drag-and-drop, F2 renames or context-menu clicks. It then checks the files on disk, each
 * node's ImageIndex, and what the thumbnail list and step grid show for the selected folder. The
 * helpers child, drop, menu and typeName do the node lookups and the event sequences that the
 * tests share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELRAVIO.Data.Pattern;
using TELRAVIO.Properties;
using TELRAVIO.Step;
using TELRAVIO.Tree;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>The folder tree, drops on it and its menu.</summary>
    public class TreeTests
    {
        // TreeViewEx's image indexes: plain, pattern/DXF, STEP/SET, both
        private const int FolderClose = 2;
        private const int FolderClosePat = 4;
        private const int FolderCloseStep = 5;
        private const int FolderClosePatStep = 6;

        // TreeViewEx's menu items
        private const int Rename = 0;
        private const int CreateFolder = 1;
        private const int DeleteFolder = 2;
        private const int Paste = 4;
        private const int OpenAtExplorer = 6;
        private const int Property = 7;

        /// <summary>
        /// In DragEventArgs.KeyState the value 4 is the Shift key bit; 0 means no modifier is held.
        /// </summary>
        private const int ShiftKey = 4;

        private static TreeNode child(TreeNode pNode, string pText)
        {
            // Single throws when no child, or more than one child, has this text, so a missing or
            // doubled folder fails the test here.
            return pNode.Nodes.Cast<TreeNode>().Single(n => pText == n.Text);
        }

        /// <summary>Drags pItems over the tree onto pTarget and drops them there, as Windows Forms does.</summary>
        private static void drop(Main pMain, IEnumerable<Control> pItems, TreeNode pTarget, int pKeyState)
        {
            DataObject data = new DataObject();
            // The dragged controls go in as one list under this format name, so the tree's drop
            // handlers receive all of them in one drop.
            data.SetData("MishinLibrary.DragDrop.Items", pItems.ToList());
            // EnsureVisible comes first so Bounds refers to the node's real on-screen row, as a
            // collapsed or scrolled-off node would not be hit. For example, Bounds (40, 18, 60,
            // 16) gives the client point (42, 26), which is then converted to screen coordinates
            // as DragEventArgs expects.
            pTarget.EnsureVisible();
            Point point = pMain.TreeView.PointToScreen(new Point(pTarget.Bounds.X + 2, pTarget.Bounds.Y + pTarget.Bounds.Height / 2));
            // Copy and Move are both allowed and Effect starts as None, so the tree's handlers
            // choose the effect.
            DragEventArgs args = new DragEventArgs(data, pKeyState, point.X, point.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            // One args object passes through DragEnter, DragOver and DragDrop in the order Windows
            // Forms uses, so an Effect set on enter or over is still there at the drop.
            Ui.Raise(pMain.TreeView, "DragEnter", args);
            Ui.Raise(pMain.TreeView, "DragOver", args);
            Ui.Raise(pMain.TreeView, "DragDrop", args);
        }

        [Fact]
        public void ExpandingAFolderFillsItsChildrenWithMarkedIconsAndSelectingOneShowsItsFiles()
        {
            using (TestFolder folder = new TestFolder())
            {
                // The order of these names matches the expected indexes below: pat gets the
                // pattern icon, dxf also the pattern icon, step the STEP icon, both the combined
                // icon and none the plain one.
                string[] names = { "pat", "dxf", "step", "both", "none" };
                foreach (string name in names)
                {
                    Directory.CreateDirectory(folder.File(name));
                }
                // This subfolder checks that expanding a node also fills the next level down, as
                // asserted on "inner".
                Directory.CreateDirectory(Path.Combine(folder.File("none"), "inner"));
                File.WriteAllBytes(Path.Combine(folder.File("pat"), "PATA.150"), PatternTests.AData());
                File.WriteAllBytes(Path.Combine(folder.File("dxf"), "shape.dxf"), DxfTests.Dxf("AC1015", DxfTests.Line(0, 0, 1, 1)));
                // Four zero bytes are enough for these STEP and SET files, as only their presence
                // is checked for the icon and the grid row.
                File.WriteAllBytes(Path.Combine(folder.File("step"), "S.stp"), new byte[4]);
                File.WriteAllBytes(Path.Combine(folder.File("both"), "PATG.123.ptg"), PatternTests.GData());
                File.WriteAllBytes(Path.Combine(folder.File("both"), "G.pgs"), new byte[4]);
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    TreeNode node = main.TreeView.SelectedNode;

                    // Expanding the node fills its children and sets their icons.
                    node.Expand();

                    Assert.Equal(new[] { FolderClosePat, FolderClosePat, FolderCloseStep, FolderClosePatStep, FolderClose },
                                 names.Select(n => child(node, n).ImageIndex));
                    Assert.Equal("inner", child(child(node, "none"), "inner").Text);

                    // Selecting "both" lists its files: one pattern thumbnail and one step row
                    // whose name "G" drops the extension.
                    main.TreeView.SelectedNode = child(node, "both");
                    Assert.Equal("PATG.123.ptg", Ui.Find<PatternBlock>(main).Single().mFullFileName);
                    Assert.Equal("G", StepListTests.Grid(main).Rows.Cast<DataGridViewRow>().Single().Cells["mName"].Value);
                }
            }
        }

        [Fact]
        public void DesktopSubfoldersFillWhenTheDesktopExpands()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The N format gives 32 hex digits with no hyphens, so the name can't clash with an
            // existing desktop folder.
            string folder = Path.Combine(desktop, "telravio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "inner"));
            try
            {
                using (Main main = Ui.ShowMain())
                {
                    // The test relies on the first root node being the desktop folder.
                    TreeNode node = main.TreeView.Nodes[0];

                    node.Expand();

                    Assert.Equal("inner", child(child(node, Path.GetFileName(folder)), "inner").Text);
                }
            }
            finally
            {
                // The folder is removed recursively even when an assertion fails, so the desktop
                // is not left with test folders.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// KeyState 0 copies the thumbnails and Shift moves them.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(ShiftKey, false)]
        public void DroppedThumbnailsAreCopiedOrWithShiftMovedWithTheirNotes(int pKeyState, bool pCopied)
        {
            using (TestFolder folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.File("from"));
                Directory.CreateDirectory(folder.File("to"));
                File.WriteAllBytes(Path.Combine(folder.File("from"), "PATA.150"), PatternTests.AData());
                // The note's name is the pattern file's extension, an underscore and its base
                // name; it must travel with PATA.150.
                File.WriteAllText(Path.Combine(folder.File("from"), "150_PATA.txt"), "note");
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.File("from"));
                    TreeNode from = main.TreeView.SelectedNode;
                    TreeNode to = child(from.Parent, "to");

                    drop(main, Ui.Find<PatternBlock>(main), to, pKeyState);

                    string[] both = { "150_PATA.txt", "PATA.150" };
                    Assert.Equal(pCopied ? both : new string[0], Ui.Files(folder.File("from")));
                    Assert.Equal(both, Ui.Files(folder.File("to")));
                    // After a move the source folder holds no pattern file, so its icon falls back
                    // to plain, while the target always gains the pattern icon.
                    Assert.Equal(new[] { pCopied ? FolderClosePat : FolderClose, FolderClosePat }, new[] { from.ImageIndex, to.ImageIndex });
                    // The selection stays on the source folder, so the thumbnail list still shows
                    // it: one block after a copy, none after a move.
                    Assert.Same(from, main.TreeView.SelectedNode);
                    Assert.Equal(pCopied ? 1 : 0, Ui.Find<PatternBlock>(main).Count());
                }
            }
        }

        [Fact]
        public void DropWithNoFolderSelectedStillCopies()
        {
            using (TestFolder folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.File("to"));
                folder.Write("PATA.150", PatternTests.AData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    TreeNode to = child(main.TreeView.SelectedNode, "to");
                    // The selection is cleared before the drop, so the copy must not depend on a
                    // selected node.
                    main.TreeView.SelectedNode = null;

                    drop(main, Ui.Find<PatternBlock>(main), to, 0);

                    Assert.Equal(new[] { "PATA.150" }, Ui.Files(folder.File("to")));
                }
            }
        }

        [Fact]
        public void DropOnTheThumbnailsOwnFolderIsRefused()
        {
            using (TestFolder folder = new TestFolder())
            {
                folder.Write("PATA.150", PatternTests.AData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    string message = null;

                    // A Shift drop onto the folder the thumbnail already lives in shows Error022
                    // and leaves the file in place.
                    Ui.WithDialogs(() => drop(main, Ui.Find<PatternBlock>(main), main.TreeView.SelectedNode, ShiftKey),
                                   box => { message = Ui.Message(box); box.Close(); });

                    Assert.Equal(Resources.Text_Msg_Error022, message);
                    Assert.Equal(new[] { "PATA.150" }, Ui.Files(folder.Path));
                }
            }
        }
    
        private static void menu(TreeNode pNode, int pItem)
        {
            pNode.ContextMenuStrip.Items[pItem].PerformClick();
            // DoEvents runs the messages that the click queued before the test asserts.
            Application.DoEvents();
        }

        /// <summary>Types pName into the label editor that F2 opened and ends the edit.</summary>
        private static void typeName(TreeViewEx pTree, string pName)
        {
            // The label editor is found as the only visible TextBox in the tree; EndEdit(false)
            // commits the typed text instead of cancelling it.
            Ui.Find<TextBox>(pTree).Single(t => t.Visible).Text = pName;
            pTree.SelectedNode.EndEdit(false);
            Application.DoEvents();
        }

        [Fact]
        public void F2RenamesTheFolderAndATakenNameIsRefused()
        {
            using (TestFolder folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.File("old"));
                Directory.CreateDirectory(folder.File("taken"));
                folder.Write("file", new byte[1]);
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.File("old"));
                    string message = null;

                    // KeyUp with F2 opens the label editor on the selected node, and each rename
                    // attempt below needs a fresh one.
                    Ui.Raise(main.TreeView, "KeyUp", new KeyEventArgs(Keys.F2));
                    Ui.WithDialogs(() => typeName(main.TreeView, "taken"), box => { message = Ui.Message(box); box.Close(); });
                    Ui.Raise(main.TreeView, "KeyUp", new KeyEventArgs(Keys.F2));
                    // "file" is already taken by a file, so this rename is also refused and the
                    // node keeps the text "old".
                    typeName(main.TreeView, "file");
                    Assert.Equal("old", main.TreeView.SelectedNode.Text);
                    Ui.Raise(main.TreeView, "KeyUp", new KeyEventArgs(Keys.F2));
                    typeName(main.TreeView, "new");

                    Assert.Equal(Resources.Text_Msg_Error010, message);
                    // Only "new" and "taken" are directories afterwards; the file named "file" is
                    // untouched.
                    Assert.Equal(new[] { "new", "taken" }, Directory.GetDirectories(folder.Path).Select(Path.GetFileName).OrderBy(n => n));
                }
            }
        }

        [Fact]
        public void MenuCreatesAndDeletesFolders()
        {
            using (TestFolder folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.File("gone"));
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    TreeNode node = main.TreeView.SelectedNode;

                    // Create Folder adds a folder named "Folder" under the selected node, both on
                    // disk and in the tree.
                    menu(node, CreateFolder);
                    main.TreeView.SelectedNode = child(node, "gone");
                    menu(main.TreeView.SelectedNode, DeleteFolder);

                    Assert.Equal(new[] { "Folder" }, Directory.GetDirectories(folder.Path).Select(Path.GetFileName));
                    Assert.Equal(new[] { "Folder" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            }
        }

        [Fact]
        public void PasteCopiesTheGridsCopiedFilesAndMovesItsCutFiles()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string name in new[] { "from", "copied", "moved" })
                {
                    Directory.CreateDirectory(folder.File(name));
                }
                // STEP1.stp and STEP1.bin show as one grid row "STEP1", and copying or cutting
                // that row acts on both files.
                File.WriteAllBytes(Path.Combine(folder.File("from"), "STEP1.stp"), new byte[4]);
                File.WriteAllBytes(Path.Combine(folder.File("from"), "STEP1.bin"), new byte[4]);
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.File("from"));
                    TreeNode from = main.TreeView.SelectedNode;
                    Ui.SelectRows(StepListTests.Grid(main), "STEP1");
                    Ui.Press(StepListTests.Grid(main), Keys.Control | Keys.C);
                    main.TreeView.SelectedNode = child(from.Parent, "copied");
                    menu(main.TreeView.SelectedNode, Paste);

                    Assert.Equal(new[] { "STEP1.bin", "STEP1.stp" }, Ui.Files(folder.File("from")));
                    Assert.Equal(new[] { "STEP1.bin", "STEP1.stp" }, Ui.Files(folder.File("copied")));
                    // Pasting STEP files gives the target folder the STEP icon.
                    Assert.Equal(FolderCloseStep, main.TreeView.SelectedNode.ImageIndex);

                    main.TreeView.SelectedNode = from;
                    Ui.SelectRows(StepListTests.Grid(main), "STEP1");
                    // Ctrl+X marks the row as cut, so the next paste moves its files rather than
                    // copying them.
                    Ui.Press(StepListTests.Grid(main), Keys.Control | Keys.X);
                    main.TreeView.SelectedNode = child(from.Parent, "moved");
                    menu(main.TreeView.SelectedNode, Paste);

                    Assert.Empty(Ui.Files(folder.File("from")));
                    Assert.Equal(new[] { "STEP1.bin", "STEP1.stp" }, Ui.Files(folder.File("moved")));
                    // The source folder is left empty, so its icon returns to plain.
                    Assert.Equal(FolderClose, from.ImageIndex);
                    // The grid now lists the selected "moved" folder, which has the one STEP1 row.
                    Assert.Equal("STEP1", StepListTests.Grid(main).Rows.Cast<DataGridViewRow>().Single().Cells["mName"].Value);
                }
            }
        }
    }
}
