using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TELRAVIO.Data.Pattern;
using TELRAVIO.Step;
using TELRAVIO.Tree;

namespace TELRAVIO
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public class Main : Form
    {
        private TreeViewEx mTreeView;
        private PictureBoxEx mPictureBox;
        private DataGridViewEx mStepList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Main()
        {
            initializeComponent();
        }

        /// <summary>
        /// フォルダツリー
        /// </summary>
        public TreeViewEx TreeView
        {
            get { return mTreeView; }
        }

        /// <summary>
        /// ESTEPのプログラム(フルパス)
        /// </summary>
        public string FullFnameEStep { get; set; }

        /// <summary>
        /// GSTEPのプログラム(フルパス)
        /// </summary>
        public string FullFnameGStep { get; set; }

        /// <summary>
        /// ESETのプログラム(フルパス)
        /// </summary>
        public string FullFnameESet { get; set; }

        /// <summary>
        /// GSETのプログラム(フルパス)
        /// </summary>
        public string FullFnameGSet { get; set; }

        /// <summary>
        /// フォルダ選択時、サムネイルとSTEP/SET一覧を更新
        /// </summary>
        /// <param name="pPath">フォルダパス</param>
        public void mTreeView_SelectedNode(string pPath)
        {
            // Both panes get the same folder before they refresh, so the thumbnails and the
            // STEP/SET list always show one folder.
            mPictureBox.DirectoryPath = pPath;
            mPictureBox.UpdateView();
            mStepList.DirectoryPath = pPath;
            mStepList.UpdateView();
        }

        /// <summary>
        /// パターン編集(PTNGX)を起動する
        /// </summary>
        /// <param name="pFileName">ファイル名</param>
        public void runPTNGX(string pFileName)
        {
            // Helper programs are looked up in the folder of this executable.
            runProgram(Path.Combine(Application.StartupPath, "PTNGX.exe"), pFileName);
        }

        /// <summary>
        /// DXFコンバータを起動する
        /// </summary>
        /// <param name="pFileName">ファイル名</param>
        public void runDXFConverter(string pFileName)
        {
            runProgram(Path.Combine(Application.StartupPath, "DXFConverter.exe"), pFileName);
        }

        /// <summary>
        /// ESTEPのプログラムを選択
        /// </summary>
        public void passEStep_menu(int pIndex)
        {
            // pIndex is not used. The GSTEP, ESET and GSET variants work the same way.
            FullFnameEStep = selectProgram(FullFnameEStep);
        }

        /// <summary>
        /// GSTEPのプログラムを選択
        /// </summary>
        public void passGStep_menu(int pIndex)
        {
            FullFnameGStep = selectProgram(FullFnameGStep);
        }

        /// <summary>
        /// ESETのプログラムを選択
        /// </summary>
        public void passESet_menu(int pIndex)
        {
            FullFnameESet = selectProgram(FullFnameESet);
        }

        /// <summary>
        /// GSETのプログラムを選択
        /// </summary>
        public void passGSet_menu(int pIndex)
        {
            FullFnameGSet = selectProgram(FullFnameGSet);
        }

        /// <summary>
        /// Lets the user pick an .exe. On cancel the earlier path, possibly null, is returned
        /// unchanged.
        /// </summary>
        private string selectProgram(string pFileName)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "exe|*.exe";
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    return dialog.FileName;
                }
            }
            return pFileName;
        }

        private void runProgram(string pProgram, string pFileName)
        {
            try
            {
                // Disposing the Process object only releases its handle. The started program keeps
                // running.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = pProgram;
                    // Double quotes keep a path with spaces as one argument.
                    proc.StartInfo.Arguments = "\"" + pFileName + "\"";
                    // Runs the program from its own folder, so its relative files resolve there
                    // and not in this application's folder.
                    proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(pProgram);
                    proc.Start();
                }
            }
            catch (Exception)
            {
                // Any start failure, such as a missing executable, shows this same message.
                MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);
            }
        }

        private void main_Load(object sender, EventArgs e)
        {
            // Load comes before Shown, so the splash stays up while the tree is built.
            mTreeView.RefreshTreeView();
        }

        private void mStepList_CopyStatusChanged()
        {
            mTreeView.CopyFiles = mStepList.CopyFiles;
            mTreeView.CopyStatus = mStepList.CopyStatus;
        }

        /// <summary>
        /// 行の右クリックメニューを一覧に渡す(Monoは行のContextMenuStripを表示しないため)
        /// </summary>
        private void mStepList_MouseDown(object sender, MouseEventArgs e)
        {
            // HitTest gives row -1 outside data rows, so the header and the empty area get no
            // menu.
            int row = mStepList.HitTest(e.X, e.Y).RowIndex;
            mStepList.ContextMenuStrip = (0 <= row) ? mStepList.Rows[row].ContextMenuStrip : null;
        }

        private void initializeComponent()
        {
            mTreeView = new TreeViewEx();
            mTreeView.Dock = DockStyle.Fill;
            mTreeView.NodeSelected += new TreeViewEx.NodeSelectedHandler(mTreeView_SelectedNode);

            mPictureBox = new PictureBoxEx();
            mPictureBox.Dock = DockStyle.Fill;
            mPictureBox.AutoScroll = true;
            mPictureBox.ViewColumn = 3;

            mStepList = new DataGridViewEx();
            mStepList.Dock = DockStyle.Fill;
            // This must be this Main form. The grid casts it back to Main to launch programs and
            // refresh the tree.
            mStepList.ParentForm = this;
            mStepList.AllowUserToAddRows = false;
            mStepList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The template only applies to rows added later, so it is set before any UpdateView.
            mStepList.RowTemplate.Height = 21;
            mStepList.MouseDown += new MouseEventHandler(mStepList_MouseDown);
            mStepList.CopyStatusChanged += new DataGridViewEx.StatusChanged(mStepList_CopyStatusChanged);

            SplitContainer right = new SplitContainer();
            right.Dock = DockStyle.Fill;
            right.Orientation = Orientation.Horizontal;
            right.Panel1.Controls.Add(mPictureBox);
            right.Panel2.Controls.Add(mStepList);

            SplitContainer main = new SplitContainer();
            main.Dock = DockStyle.Fill;
            main.Panel1.Controls.Add(mTreeView);
            main.Panel2.Controls.Add(right);

            Controls.Add(main);
            ClientSize = new System.Drawing.Size(1024, 720);
            // The splitter distances are set only after the controls are added and the client size
            // is 1024x720. SplitContainer throws if a distance does not fit its current size.
            main.SplitterDistance = 250;
            // With horizontal orientation this is the height of the thumbnail pane. The step list
            // gets the rest.
            right.SplitterDistance = 480;
            Icon = Properties.Resources.i32_Main;
            Text = "TELRAVIO";
            Load += new EventHandler(main_Load);
        }
    }
}
