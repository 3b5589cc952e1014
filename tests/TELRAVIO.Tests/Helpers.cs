using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELRAVIO.Step;
using TELRAVIO.Tree;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRAVIO.Tests
{
    /// <summary>A folder of its own for a test, removed afterwards.</summary>
    public sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            // A fresh GUID per folder keeps tests, and folders left from earlier runs, from
            // sharing files.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telravio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string File(string pName)
        {
            return System.IO.Path.Combine(Path, pName);
        }

        public string Write(string pName, byte[] pData)
        {
            System.IO.File.WriteAllBytes(File(pName), pData);
            return File(pName);
        }

        public void Dispose()
        {
            // The delete is recursive. It throws while a file in the folder is still open, so
            // streams on its files must be closed before this runs.
            Directory.Delete(Path, true);
        }
    }

    /// <summary>The program's window as Program starts it, and what it holds.</summary>
    public static class Ui
    {
        public static string OutputDir
        {
            // StartTests runs TELRAVIO.exe from here and copies every file in it, so the program
            // and its DLLs are expected in this folder.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static Main ShowMain()
        {
            Main main = new Main();
            main.Show();
            // Lets queued window messages run, so the window has loaded before the test reads it.
            Application.DoEvents();
            return main;
        }

        /// <summary>The names of the files in pFolder, sorted.</summary>
        public static string[] Files(string pFolder)
        {
            return Directory.GetFiles(pFolder).Select(System.IO.Path.GetFileName).OrderBy(n => n).ToArray();
        }

        /// <summary>Expands the tree down to pPath and selects its folder, as the user does.</summary>
        public static void SelectFolder(Main pMain, string pPath)
        {
            // Single throws unless exactly one drive node's DirectoryName is a prefix of pPath.
            TreeNode node = pMain.TreeView.Nodes.Cast<TreeNodeEx>().Single(n => NodeType.Drive == n.Type && pPath.StartsWith(n.DirectoryName));
            // The rest of the path is walked one folder name at a time. Empty entries are dropped,
            // so a trailing or doubled separator adds no step.
            foreach (string part in pPath.Substring(((TreeNodeEx)node).DirectoryName.Length).Split(new[] { System.IO.Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each node is expanded before its children are searched, in the order a user
                // takes.
                node.Expand();
                // Matched on the node text; this throws if no child, or more than one, has that
                // name.
                node = node.Nodes.Cast<TreeNode>().Single(n => part == n.Text);
            }
            pMain.TreeView.SelectedNode = node;
            // Lets the work started by the selection run before the caller reads the grid.
            Application.DoEvents();
        }

        /// <summary>The item of pBlock's menu strip whose tool tip is pToolTip.</summary>
        public static ToolStripItem MenuItem(Control pBlock, string pToolTip)
        {
            // Throws unless pBlock holds exactly one ToolStrip with exactly one item of that tool
            // tip.
            return Find<ToolStrip>(pBlock).Single().Items.Cast<ToolStripItem>().Single(i => pToolTip == i.ToolTipText);
        }

        public static IEnumerable<T> Find<T>(Control pParent) where T : Control
        {
            // Depth-first, each control before its own children. pParent itself is never returned.
            foreach (Control control in pParent.Controls)
            {
                if (control is T)
                {
                    yield return (T)control;
                }
                foreach (T child in Find<T>(control))
                {
                    yield return child;
                }
            }
        }

        /// <summary>Runs pAction; each modal window it opens is handed in turn to the next of pHandlers, which closes it.</summary>
        public static void WithDialogs(Action pAction, params Action<Form>[] pHandlers)
        {
            int handled = 0;
            Form last = null;
            // A Windows Forms timer ticks on the UI thread and keeps ticking while pAction waits
            // in a modal dialog's message loop. That is how the handlers reach the dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The last visible modal form in OpenForms is taken as the dialog on top.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // last keeps a dialog that is still closing from being handed over twice. Dialogs
                // beyond the handlers are left alone.
                if (null != dialog && dialog != last && handled < pHandlers.Length)
                {
                    last = dialog;
                    pHandlers[handled++](dialog);
                }
            };
            timer.Start();
            try
            {
                pAction();
            }
            finally
            {
                // Stopped before disposal, so no tick runs after pAction has returned.
                timer.Stop();
                timer.Dispose();
            }
            // Fails when fewer dialogs opened than handlers were given.
            Assert.Equal(pHandlers.Length, handled);
        }

        /// <summary>Picks pFile in an open-file dialog and presses Open.</summary>
        public static void ChooseFile(Form pDialog, string pFile)
        {
            // The exact-type test leaves out classes derived from ComboBox. The last plain one is
            // taken as the file name box.
            Find<ComboBox>(pDialog).Last(c => typeof(ComboBox) == c.GetType()).Text = pFile;
            // The button is found by its English caption "Open".
            Find<Button>(pDialog).Single(b => "Open" == b.Text).PerformClick();
        }

        /// <summary>Raises the protected On&lt;pEvent&gt; of pControl, as Windows Forms does.</summary>
        public static void Raise(Control pControl, string pEvent, EventArgs pArgs)
        {
            MethodInfo method = null;
            // Walks from the control's own type up through its bases, and DeclaredOnly keeps each
            // step to that type's own methods. If no type has the method, type becomes null and
            // the loop throws.
            for (Type type = pControl.GetType(); null == method; type = type.BaseType)
            {
                // The parameter must be exactly pArgs' type; for example, KeyEventArgs finds
                // OnKeyDown(KeyEventArgs).
                method = type.GetMethod("On" + pEvent, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, new[] { pArgs.GetType() }, null);
            }
            method.Invoke(pControl, new object[] { pArgs });
            Application.DoEvents();
        }

        /// <summary>Presses pKeys on pControl.</summary>
        public static void Press(Control pControl, Keys pKeys)
        {
            // Only KeyDown is raised; no KeyPress or KeyUp follows.
            Raise(pControl, "KeyDown", new KeyEventArgs(pKeys));
        }

        /// <summary>Selects the grid's rows of the files named pNames.</summary>
        public static void SelectRows(DataGridViewEx pGrid, params string[] pNames)
        {
            pGrid.ClearSelection();
            foreach (DataGridViewRow row in pGrid.Rows)
            {
                // Every row is set, so rows not named end up unselected. A cell value that is not
                // a string matches no name.
                row.Selected = pNames.Contains(row.Cells["mName"].Value as string);
            }
        }

        /// <summary>The message of a message box.</summary>
        public static string Message(Form pBox)
        {
            // Reads the box's private field msgbox_text. Without that field, GetField gives null
            // and GetValue throws.
            return (string)pBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pBox);
        }

        /// <summary>Types pText into the dialog's text box and presses its OK button.</summary>
        public static void Answer(Form pDialog, string pText)
        {
            Find<TextBox>(pDialog).Single().Text = pText;
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK; no
            // button is clicked.
            pDialog.DialogResult = DialogResult.OK;
        }

        /// <summary>The windows on this display whose title matches pPattern.</summary>
        public static List<string> Windows(string pPattern)
        {
            // pPattern goes inside double quotes on the command line, so it must not contain one.
            // xdotool matches it as a regular expression against window titles.
            ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --name \"" + pPattern + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process search = Process.Start(info))
            {
                // The output is read to its end before WaitForExit, so a full pipe cannot stall
                // the child process.
                string found = search.StandardOutput.ReadToEnd();
                search.WaitForExit();
                // One window id per line.
                return found.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }
    }

    /// <summary>The built program, started from pDir on this display (HOME at pHome when given), its output collected.</summary>
    public sealed class ProgramRun : IDisposable
    {
        private readonly List<string> mBefore;
        private readonly List<string> mOutput = new List<string>();
        private readonly Process mProgram;

        public ProgramRun(string pDir, string pHome = null)
        {
            // "." matches every titled window. These windows are excluded later, so only windows
            // the program opens are found.
            mBefore = Ui.Windows(".");
            ProcessStartInfo info = new ProcessStartInfo("mono", "TELRAVIO.exe");
            info.WorkingDirectory = pDir;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            if (null != pHome)
            {
                // Points HOME elsewhere so the program's per-user files land under pHome.
                info.EnvironmentVariables["HOME"] = pHome;
            }
            mProgram = Process.Start(info);
            // Called on another thread, so the lock guards mOutput against WaitForOutput. Data is
            // null once the stream ends.
            mProgram.OutputDataReceived += (sender, e) => { lock (mOutput) { if (null != e.Data) mOutput.Add(e.Data); } };
            // Started after the handler is attached, so no line arrives unseen.
            mProgram.BeginOutputReadLine();
        }

        /// <summary>Waits until the program shows a new window whose title matches pPattern; its id, or null.</summary>
        public string WaitForWindow(string pPattern)
        {
            string window = null;
            // Stays null if no such window appears within Until's limit.
            Until(() => null != (window = Ui.Windows(pPattern).Except(mBefore).FirstOrDefault()));
            return window;
        }

        /// <summary>Waits until the program has printed pLine.</summary>
        public bool WaitForOutput(string pLine)
        {
            return Until(() => { lock (mOutput) { return mOutput.Contains(pLine); } });
        }

        public static bool Until(Func<bool> pDone)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 300 ms for at most 30 s. pDone is checked first, so a condition already
            // met returns at once.
            while (watch.Elapsed.TotalSeconds < 30)
            {
                if (pDone())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(300);
            }
            return false;
        }

        /// <summary>Runs xdotool with pArguments, as a user at the mouse.</summary>
        public static void Xdotool(string pArguments)
        {
            using (Process tool = Process.Start(new ProcessStartInfo("xdotool", pArguments) { UseShellExecute = false }))
            {
                tool.WaitForExit();
            }
            // Gives the program 1.5 s to react to the input.
            System.Threading.Thread.Sleep(1500);
        }

        public void Dispose()
        {
            // The process is killed, not closed. Waiting for the exit means its files are released
            // before an enclosing TestFolder is deleted.
            mProgram.Kill();
            mProgram.WaitForExit();
            mProgram.Dispose();
        }
    }
}
