/*
 * Checks the grid of STEP and SET files that Main shows for a folder. The tests cover deleting
 * rows with their companion files, the facts read from file contents, opening a file with an
 * external program, renaming by cell edit, and the cut and copy actions that fill the tree's copy
 * list. Grid finds the single DataGridViewEx in Main, while File, Ascii and Author build file
 * contents at fixed offsets. Each test works in its own TestFolder after Ui.SelectFolder has
 * expanded the tree to it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELRAVIO.Properties;
using TELRAVIO.Step;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>The STEP/SET grid.</summary>
    public class StepListTests
    {
        // DataGridViewEx's menu items
        private const int CutAppend = 8;
        /// <summary>
        /// Both constants are indices into the grid's ContextMenuStrip.Items, used by the menu
        /// action of the cut and copy test. They must follow the order of the menu's items.
        /// </summary>
        private const int CopyAppend = 9;

        public static DataGridViewEx Grid(Main pMain)
        {
            return Ui.Find<DataGridViewEx>(pMain).Single();
        }

        [Fact]
        public void DelRemovesTheSelectedFilesWithTheirCompanionsAndRows()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string name in new[] { "STEP1.stp", "STEP1.bin", "SET.1.dsg", "SET.1.dsk", "KEEP.stp", "KEEP.bin" })
                {
                    folder.Write(name, new byte[] { 0x30, 0x31, 0x32, 0x33 });
                }
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    DataGridViewEx grid = Grid(main);
                    Ui.SelectRows(grid, "STEP1", "SET.1");

                    // Delete must also remove STEP1.bin and SET.1.dsk, which were not selected,
                    // and leave both of KEEP's files.
                    Ui.Press(grid, Keys.Delete);

                    Assert.Equal(new[] { "KEEP.bin", "KEEP.stp" }, Ui.Files(folder.Path));
                    // KEEP.stp and KEEP.bin end up as the single row KEEP, so a companion file has
                    // no row of its own.
                    Assert.Equal(new[] { "KEEP" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["mName"].Value));
                }
            }
        }
    
        /// <summary>A STEP/SET file of pLength bytes holding pParts (offset, bytes).</summary>
        public static byte[] File(int pLength, params object[] pParts)
        {
            // Bytes not covered by a part stay 0. Parts are applied in order, so where two overlap
            // the later one wins. pParts must alternate an int offset and a byte[], or the casts
            // throw.
            byte[] data = new byte[pLength];
            for (int i = 0; i < pParts.Length; i += 2)
            {
                ((byte[])pParts[i + 1]).CopyTo(data, (int)pParts[i]);
            }
            return data;
        }

        public static byte[] Ascii(string pText)
        {
            return Encoding.ASCII.GetBytes(pText);
        }

        /// <summary>pAuthor encoded as the maker's programs store it: 16 bytes, then the 4-byte key.</summary>
        public static byte[] Author(string pAuthor)
        {
            byte[] key = { 0xC0, 0xC0, 0xC0, 0xC0 };          // each key byte adds 245 - 0xC0 - 0x30 = 5
            int sum = 4 * 5;
            byte[] data = new byte[20];
            for (int i = 0; i < pAuthor.Length; i++)
            {
                // With sum at 20, each byte is 262 minus the character, so 'S' (83) becomes 179. A
                // name longer than 16 characters would run into the key at byte 16, and the bytes
                // after a shorter name stay 0.
                data[i] = (byte)(242 + sum - pAuthor[i]);
            }
            key.CopyTo(data, 16);
            return data;
        }

        private static string[] cells(DataGridViewRow pRow)
        {
            // Trailing NUL characters are cut so that zero bytes after a short text do not affect
            // the comparison. Every listed cell must hold a string, or the cast throws.
            return new[] { "mKind", "mDate", "mSize", "mVersion", "mModel", "mAuthor" }
                .Select(c => ((string)pRow.Cells[c].Value).TrimEnd('\0')).ToArray();
        }

        [Fact]
        public void GridListsTheStepAndSetFilesWithTheirFacts()
        {
            using (TestFolder folder = new TestFolder())
            {
                // The first four bytes give G100 and the author follows at offset 4. The file is
                // 2048 bytes, which the row shows as 2k.
                string gstep = folder.Write("GS.pgs", File(2048, 0, Ascii("G100"), 4, Author("SUZUKI")));
                // The file is 8176 bytes, just under 8 × 1024, and the row expects 7k, so sizes
                // are rounded down.
                string estep = folder.Write("ES.stp", File(8176, 0, Ascii("E200"), 8156, Author("TANAKA ICHIRO SE")));
                string gset = folder.Write("GT.dsg", File(5120, 0, Ascii("GM01"), 10, Ascii("V1.02.03"), 4031, Author("SATO")));
                // BitConverter writes 7 low byte first on a little-endian machine. The E SET row
                // shows it as version "7", and with no author the row shows ---.
                string eset = folder.Write("ET.stg", File(9216, 8194, BitConverter.GetBytes((short)7), 8200, Ascii("EM02")));
                folder.Write("ES.bin", new byte[1]);
                folder.Write("note.txt", new byte[1]);
                // LK.pgs is held open with FileShare.None while the grid loads, and the test still
                // expects a row for it. ES.bin and note.txt must get no row.
                using (FileStream locked = new FileStream(folder.Write("LK.pgs", new byte[16]), FileMode.Open, FileAccess.Read, FileShare.None))
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);

                    Dictionary<string, DataGridViewRow> rows = Grid(main).Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells["mName"].Value);
                    Func<string, string> date = f => new FileInfo(f).LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
                    Assert.Equal(new[] { "ES", "ET", "GS", "GT", "LK" }, rows.Keys.OrderBy(k => k));
                    Assert.Equal(new[] { "G STEP", date(gstep), "2k", "G100", "---", "SUZUKI" }, cells(rows["GS"]));
                    Assert.Equal(new[] { "E STEP", date(estep), "7k", "E200", "---", "TANAKA ICHIRO SE" }, cells(rows["ES"]));
                    Assert.Equal(new[] { "G SET", date(gset), "5k", "V1.02.03", "GM01", "SATO" }, cells(rows["GT"]));
                    Assert.Equal(new[] { "E SET", date(eset), "9k", "7", "EM02", "---" }, cells(rows["ET"]));
                    // Every row must be at least as tall as the grid's row template.
                    Assert.All(rows.Values, r => Assert.True(Grid(main).RowTemplate.Height <= r.Height));
                }
            }
        }

        [Fact]
        public void OpenAsksForTheProgramWhenItIsUnsetThenStartsItWithTheFile()
        {
            using (TestFolder folder = new TestFolder())
            {
                // The space in the name checks that the path reaches the program as one argument.
                string file = folder.Write("E S.stp", new byte[16]);
                string program = folder.File("estep.exe");
                // The script writes each argument it receives on its own line into a file named
                // after itself with .out added.
                System.IO.File.WriteAllText(program, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.out\"\n");
                // The script must be executable before the program can start it.
                Process.Start("chmod", "+x " + program).WaitForExit();
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);

                    // Double-clicks column 1 of row 0, the only row. With no program set yet, an
                    // open-file window opens and is given the script.
                    Ui.WithDialogs(() => Ui.Raise(Grid(main), "CellDoubleClick", new DataGridViewCellEventArgs(1, 0)),
                                   dialog => Ui.ChooseFile(dialog, program));

                    Assert.Equal(program, main.FullFnameEStep);
                    // The script may run after the double-click has returned, so the test waits
                    // first for the file and then for its full content: exactly the file path
                    // followed by a newline.
                    Assert.True(ProgramRun.Until(() => System.IO.File.Exists(program + ".out")));
                    Assert.True(ProgramRun.Until(() => file + "\n" == System.IO.File.ReadAllText(program + ".out")));
                }
            }
        }

        [Fact]
        public void CellEditRenamesTheFileWithItsCompanionAndRefusesAnExistingName()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string name in new[] { "STEP1.stp", "STEP1.bin", "KEEP.stp", "KEEP.bin" })
                {
                    folder.Write(name, new byte[16]);
                }
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    DataGridViewEx grid = Grid(main);
                    DataGridViewCell cell = grid.Rows.Cast<DataGridViewRow>().Single(r => "STEP1" == (string)r.Cells["mName"].Value).Cells["mName"];
                    // Performs a full edit of the name cell as a user would: make the cell
                    // current, open the editor, type the text, then commit.
                    Action<string> edit = name =>
                    {
                        grid.CurrentCell = cell;
                        grid.BeginEdit(false);
                        grid.EditingControl.Text = name;
                        grid.EndEdit();
                    };
                    string message = null;

                    edit("NEW");
                    // The existing name KEEP must raise exactly one message box, which is read and
                    // closed here; the files stay as they were.
                    Ui.WithDialogs(() => edit("KEEP"), box => { message = Ui.Message(box); box.Close(); });
                    // This call is made outside WithDialogs, so any modal box here would block the
                    // test. A name containing a separator must leave every file as it was.
                    edit("NO/NAME");

                    Assert.Equal(new[] { "KEEP.bin", "KEEP.stp", "NEW.bin", "NEW.stp" }, Ui.Files(folder.Path));
                    Assert.Equal(Resources.Text_Msg_Error025, message);
                    // The cell keeps NEW after both refused edits.
                    Assert.Equal("NEW", cell.Value);
                }
            }
        }

        [Fact]
        public void CutCopyAndTheAppendItemsFillWhatTheTreePastes()
        {
            using (TestFolder folder = new TestFolder())
            {
                foreach (string name in new[] { "A.stp", "B.stp", "C.stp" })
                {
                    folder.Write(name, new byte[16]);
                }
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    DataGridViewEx grid = Grid(main);
                    // Renders the tree's copy list as its status, a colon and the file names in
                    // order, for example Copy:A.
                    Func<string> clipboard = () => main.TreeView.CopyStatus + ":" + string.Join(",", main.TreeView.CopyFiles.Select(f => f.FileName));
                    Action<string, int> menu = (name, item) =>
                    {
                        Ui.SelectRows(grid, name);
                        Rectangle row = grid.GetRowDisplayRectangle(grid.SelectedRows[0].Index, false);
                        // Sends a right-button MouseDown inside the selected row, 40 and 5 pixels
                        // in from its corner, before the menu item is clicked.
                        Ui.Raise(grid, "MouseDown", new MouseEventArgs(MouseButtons.Right, 1, row.X + 40, row.Y + 5, 0));
                        grid.ContextMenuStrip.Items[item].PerformClick();
                    };

                    Ui.SelectRows(grid, "A");
                    Ui.Press(grid, Keys.Control | Keys.C);
                    Assert.Equal("Copy:A", clipboard());
                    // Copy-append adds B after A in the copy list, giving AddCopy:A,B.
                    menu("B", CopyAppend);
                    Assert.Equal("AddCopy:A,B", clipboard());
                    // A cut-append after copies starts a fresh list holding only C, so copy and
                    // cut entries never mix. The next cut-append then adds A after C.
                    menu("C", CutAppend);
                    Assert.Equal("AddCut:C", clipboard());
                    menu("A", CutAppend);
                    Assert.Equal("AddCut:C,A", clipboard());
                    Ui.SelectRows(grid, "B");
                    // A plain Ctrl+X replaces the whole list with B, and each entry records the
                    // folder it came from.
                    Ui.Press(grid, Keys.Control | Keys.X);
                    Assert.Equal("Cut:B", clipboard());
                    Assert.Equal(folder.Path, main.TreeView.CopyFiles.Single().Directory);
                }
            }
        }
    }
}
