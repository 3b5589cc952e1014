using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
            Directory.Delete(Path, true);
        }
    }

    /// <summary>The program's window as Program starts it, and what it holds.</summary>
    public static class Ui
    {
        public static string OutputDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static Main ShowMain()
        {
            Main main = new Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Expands the tree down to pPath and selects its folder, as the user does.</summary>
        public static void SelectFolder(Main pMain, string pPath)
        {
            TreeNode node = pMain.TreeView.Nodes.Cast<TreeNodeEx>().Single(n => NodeType.Drive == n.Type && pPath.StartsWith(n.DirectoryName));
            foreach (string part in pPath.Substring(((TreeNodeEx)node).DirectoryName.Length).Split(new[] { System.IO.Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                node.Expand();
                node = node.Nodes.Cast<TreeNode>().Single(n => part == n.Text);
            }
            pMain.TreeView.SelectedNode = node;
            Application.DoEvents();
        }

        /// <summary>The item of pBlock's menu strip whose tool tip is pToolTip.</summary>
        public static ToolStripItem MenuItem(Control pBlock, string pToolTip)
        {
            return Find<ToolStrip>(pBlock).Single().Items.Cast<ToolStripItem>().Single(i => pToolTip == i.ToolTipText);
        }

        public static IEnumerable<T> Find<T>(Control pParent) where T : Control
        {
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
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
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
                timer.Stop();
                timer.Dispose();
            }
            Assert.Equal(pHandlers.Length, handled);
        }

        /// <summary>The message of a message box.</summary>
        public static string Message(Form pBox)
        {
            return (string)pBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pBox);
        }

        /// <summary>Types pText into the dialog's text box and presses its OK button.</summary>
        public static void Answer(Form pDialog, string pText)
        {
            Find<TextBox>(pDialog).Single().Text = pText;
            pDialog.DialogResult = DialogResult.OK;
        }

        /// <summary>The windows on this display whose title matches pPattern.</summary>
        public static List<string> Windows(string pPattern)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --name \"" + pPattern + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process search = Process.Start(info))
            {
                string found = search.StandardOutput.ReadToEnd();
                search.WaitForExit();
                return found.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }

        /// <summary>Starts the built program in pDir on this display and waits for a new window titled as pPattern.</summary>
        public static bool StartAndWaitForWindow(string pDir, string pPattern)
        {
            List<string> before = Windows(pPattern);
            ProcessStartInfo info = new ProcessStartInfo("mono", "TELRAVIO.exe");
            info.WorkingDirectory = pDir;
            info.UseShellExecute = false;
            using (Process program = Process.Start(info))
            {
                try
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    while (watch.Elapsed.TotalSeconds < 30)
                    {
                        if (Windows(pPattern).Except(before).Any())
                        {
                            return true;
                        }
                        System.Threading.Thread.Sleep(300);
                    }
                    return false;
                }
                finally
                {
                    program.Kill();
                    program.WaitForExit();
                }
            }
        }
    }
}
