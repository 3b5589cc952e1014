/*
 * Checks what a folder's thumbnails do in Main: deleting and renaming a pattern file together with
 * its note, and refusing a rename onto an existing file. It also covers starting the editor or DXF
 * converter on double-click in a separate program run, selection by click, Ctrl-click, Ctrl+A and
 * Esc, and saving and reading back notes. Pattern files come from PatternTests and DXF files from
 * DxfTests. Dialogs are answered through Ui.WithDialogs, with handlers given in the order the
 * windows open.
 */
using System;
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
    /// <summary>Thumbnail selection and what a thumbnail's menu does.</summary>
    public class ThumbnailTests
    {
        [Fact]
        public void DeleteRemovesTheFileAndItsNoteAndRefreshesTheView()
        {
            using (TestFolder folder = new TestFolder())
            {
                string file = folder.Write("PATA.150", PatternTests.AData());
                // The note of PATA.150 is 150_PATA.txt: the extension, an underscore, then the
                // name, as the last test spells out. PATB.450 is there to check that the other
                // thumbnail stays.
                string note = folder.Write("150_PATA.txt", new byte[] { 65 });
                folder.Write("PATB.450", PatternTests.AData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    PatternBlock block = Ui.Find<PatternBlock>(main).Single(b => "PATA.150" == b.mFullFileName);

                    // Delete runs with no dialog handler, so it must not open a modal window.
                    Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Delete).PerformClick();

                    Assert.False(File.Exists(file));
                    Assert.False(File.Exists(note));
                    Assert.Equal(new[] { "PATB.450" }, Ui.Find<PatternBlock>(main).Select(b => b.mFullFileName));
                }
            }
        }
    
        [Fact]
        public void RenameMovesTheFileAndItsNoteToTheNewNameInTheirFolder()
        {
            using (TestFolder parent = new TestFolder())
            {
                // The dot in the folder name checks that only the file name, not the folder, is
                // split when the note's new name is made.
                string folder = Path.Combine(parent.Path, "a.b");
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, "PATA.150"), PatternTests.AData());
                File.WriteAllText(Path.Combine(folder, "150_PATA.txt"), "note of A");
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder);
                    PatternBlock block = Ui.Find<PatternBlock>(main).Single();
                    // The pattern number is the extension of PATA.150.
                    Assert.Equal("150", block.mPatternNo);

                    // Ui.Answer types the new full name and sets OK, which closes the rename
                    // dialog.
                    Ui.WithDialogs(Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Rename).PerformClick,
                                   dialog => Ui.Answer(dialog, "PATC.160"));

                    // Both files are renamed, PATC.160 with its note 160_PATC.txt, and the note
                    // keeps its text.
                    Assert.Equal(new[] { "160_PATC.txt", "PATC.160" }, Ui.Files(folder));
                    Assert.Equal("note of A", File.ReadAllText(Path.Combine(folder, "160_PATC.txt")));
                    // The view is rebuilt, so the block is looked up again rather than reused.
                    block = Ui.Find<PatternBlock>(main).Single();
                    Assert.Equal(new[] { "PATC.160", "160" }, new[] { block.mFullFileName, block.mPatternNo });
                    Assert.Contains("note of A", Ui.Find<Label>(block).Select(l => l.Text));
                }
            }
        }

        [Fact]
        public void RenameToAnExistingNameIsRefused()
        {
            using (TestFolder folder = new TestFolder())
            {
                folder.Write("PATA.150", PatternTests.AData());
                folder.Write("PATB.450", PatternTests.AData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    PatternBlock block = Ui.Find<PatternBlock>(main).Single(b => "PATA.150" == b.mFullFileName);
                    string message = null;

                    // Two handlers are given in order: first the rename dialog, then the message
                    // box it leads to. If fewer windows open, the count check in WithDialogs
                    // fails.
                    Ui.WithDialogs(Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Rename).PerformClick,
                                   dialog => Ui.Answer(dialog, "PATB.450"),
                                   box => { message = Ui.Message(box); box.Close(); });

                    Assert.Equal(Resources.Text_Msg_Error025, message);
                    Assert.Equal(new[] { "PATA.150", "PATB.450" }, Ui.Files(folder.Path));
                }
            }
        }
    
        [Fact]
        public void DoubleClickStartsThePatternEditorOrTheDxfConverterWithTheFile()
        {
            using (TestFolder home = new TestFolder())
            {
                // HOME points at this temp folder, so the program's Desktop node shows the files
                // written here.
                string desktop = Path.Combine(home.Path, "Desktop");
                Directory.CreateDirectory(desktop);
                File.WriteAllBytes(Path.Combine(desktop, "PAT A.150"), PatternTests.AData());
                File.WriteAllBytes(Path.Combine(desktop, "my shape.dxf"), DxfTests.Dxf("AC1015", DxfTests.Line(0, 0, 10, 10)));
                using (ProgramRun program = new ProgramRun(Ui.OutputDir, home.Path))
                {
                    string window = program.WaitForWindow("^TELRAVIO$");

                    // Coordinates are relative to the program's window, and each Xdotool call
                    // waits 1.5 seconds afterwards so the window can react.
                    ProgramRun.Xdotool("mousemove --window " + window + " 80 12 click 1");                // the Desktop folder
                    ProgramRun.Xdotool("mousemove --window " + window + " 350 100 click --repeat 2 1");   // the first thumbnail
                    ProgramRun.Xdotool("mousemove --window " + window + " 600 100 click --repeat 2 1");   // the second

                    // The path is quoted because of its space. Each WaitForOutput polls for up to
                    // 30 seconds for that exact printed line.
                    Assert.True(program.WaitForOutput("PTNGX.exe \"" + Path.Combine(desktop, "PAT A.150") + "\""));
                    Assert.True(program.WaitForOutput("DXFConverter.exe \"" + Path.Combine(desktop, "my shape.dxf") + "\""));
                }
            }
        }
    
        private static void click(Thumbnail pBlock)
        {
            Ui.Raise(Ui.Find<Label>(pBlock).First(), "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
        }

        [Fact]
        public void ClickCtrlClickCtrlAAndEscSelectThumbnails()
        {
            using (TestFolder folder = new TestFolder())
            {
                folder.Write("PATA.150", PatternTests.AData());
                folder.Write("PATB.450", PatternTests.AData());
                folder.Write("shape.dxf", DxfTests.Dxf("AC1015", DxfTests.Line(0, 0, 10, 10)));
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    List<Thumbnail> blocks = Ui.Find<Thumbnail>(main).OrderBy(b => b.ID).ToList();
                    // Gives one character per thumbnail in ID order: x when it has the selected
                    // color and its menu strip is visible, otherwise -.
                    Func<string> selected = () => string.Concat(blocks.Select(b =>
                        SystemColors.ControlDark == b.BackColor && Ui.Find<ToolStrip>(b).Single().Visible ? "x" : "-"));

                    click(blocks[0]);
                    Assert.Equal("x--", selected());
                    // A plain click moves the selection rather than adding to it.
                    click(blocks[1]);
                    Assert.Equal("-x-", selected());
                    // A KeyDown on a thumbnail marks Ctrl as held. Until the KeyUp below, clicks
                    // toggle, so the third thumbnail is added and then the second is removed.
                    Ui.Raise(blocks[1], "KeyDown", new KeyEventArgs(Keys.ControlKey | Keys.Control));
                    click(blocks[2]);
                    Assert.Equal("-xx", selected());
                    click(blocks[1]);
                    Assert.Equal("--x", selected());
                    Ui.Raise(blocks[1], "KeyUp", new KeyEventArgs(Keys.ControlKey));
                    // Once Ctrl is released, a click selects the first thumbnail alone again.
                    click(blocks[0]);
                    Assert.Equal("x--", selected());
                    Ui.Raise(blocks[0], "KeyDown", new KeyEventArgs(Keys.A | Keys.Control));
                    Assert.Equal("xxx", selected());
                    // Esc clears the selection on KeyUp, not on KeyDown.
                    Ui.Raise(blocks[0], "KeyUp", new KeyEventArgs(Keys.Escape));
                    Assert.Equal("---", selected());
                }
            }
        }

        [Fact]
        public void NoteIsSavedBesideTheFileShownAndReadBackAndCancelChangesNothing()
        {
            using (TestFolder folder = new TestFolder())
            {
                folder.Write("PATG.123.ptg", PatternTests.GData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    PatternBlock block = Ui.Find<PatternBlock>(main).Single();

                    Ui.WithDialogs(Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Note).PerformClick,
                                   dialog => Ui.Answer(dialog, "first note"));
                    Assert.Contains("first note", Ui.Find<Label>(block).Select(l => l.Text));
                    // Cancelling after changing the text must leave the saved note untouched.
                    Ui.WithDialogs(Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Note).PerformClick,
                                   dialog => { Ui.Find<TextBox>(dialog).Single().Text = "changed"; dialog.DialogResult = DialogResult.Cancel; });

                    Assert.Equal("first note", File.ReadAllText(folder.File("ptg_PATG.123.txt")));
                    // Reloading the folder builds new blocks, so the note shown must now be read
                    // back from the file.
                    main.mTreeView_SelectedNode(folder.Path);
                    block = Ui.Find<PatternBlock>(main).Single();
                    Assert.Contains("first note", Ui.Find<Label>(block).Select(l => l.Text));

                    // a note that cannot be written is not shown as saved
                    File.Delete(folder.File("ptg_PATG.123.txt"));
                    // A directory with the note's name means the note path cannot be written as a
                    // file.
                    Directory.CreateDirectory(folder.File("ptg_PATG.123.txt"));
                    Ui.WithDialogs(Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Note).PerformClick,
                                   dialog => Ui.Answer(dialog, "lost note"));
                    Assert.DoesNotContain("lost note", Ui.Find<Label>(block).Select(l => l.Text));
                }
            }
        }

        [Fact]
        public void NoteFileIsNamedByTheExtensionAndTheNameBesideTheFile()
        {
            string dir = Path.Combine("data", "a.b");
            // The note name is the file's last extension, an underscore, the rest of the name,
            // then .txt, so PATG.123.ptg gives ptg_PATG.123.txt. The directory is kept as given,
            // even one with a dot in it.
            Assert.Equal(Path.Combine(dir, "ptg_PATG.123.txt"), Thumbnail.getNoteName(Path.Combine(dir, "PATG.123.ptg")));
            Assert.Equal(Path.Combine(dir, "150_PATA.txt"), Thumbnail.getNoteName(Path.Combine(dir, "PATA.150")));
            // A name without a directory gets a note name without one.
            Assert.Equal("dxf_shape.txt", Thumbnail.getNoteName("shape.dxf"));
        }
    }
}
