/*
 * Shows a Windows Forms folder tree built from the desktop folder and each ready logical drive,
 * and loads subfolders lazily one level ahead as nodes expand. Each folder's icon is picked from
 * the kinds of files it holds. Selecting a node turns it into a full path through getPathFromNode
 * and reports that path via NodeSelected. A single shared context menu and F2 let the user rename,
 * create, delete, paste into, open and inspect folders, each acting on SelectedNode. Dropping
 * PatternBlock or DxfBlock items copies or moves their files, with any note file, into the folder
 * under the pointer, while mDroping keeps hover selections from raising NodeSelected. Paste reads
 * CopyFiles and CopyStatus, which other code must set first.
 */
namespace TELRAVIO.Tree
{
    using TELRAVIO.Data;
    using TELRAVIO.Data.Pattern;
    using TELRAVIO.Data.Dxf;
    using MishinLibrary.DragDrop;
    using TELRAVIO.Step;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Windows.Forms;
    using Microsoft.VisualBasic.FileIO;
    using TELRAVIO.Properties;
    using TELRAVIO.Other;
    using System.Diagnostics;

    /// <summary>
    /// Wires all of its own handlers in initializeComponent, so an instance reacts to input as soon
    /// as it is constructed, but it stays empty until RefreshTreeView is called.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        /// <summary>
        /// Icon list built by makeImageList and assigned to ImageList during construction.
        /// </summary>
        private ImageList mIcons;
        /// <summary>
        /// Receives drags of PatternBlock and DxfBlock controls; its Droped and DragOver events run
        /// mDropReceiver_Droped and mDropReceiver_DragOver.
        /// </summary>
        private DragDropReceiver mDropReceiver;
        /// <summary>
        /// Desktop folder path, filled by RefreshTreeView; getPathFromNode returns it for the
        /// desktop root, so it is null until the tree has been refreshed.
        /// </summary>
        public string mDeskTopUserPath;
        /// <summary>
        /// Label of the node when editing began, so afterLabelEdit can build the folder's current
        /// path and detect an unchanged name.
        /// </summary>
        private string mBeforeName;
        /// <summary>
        /// Entries to paste; paste enumerates it, so it must be set through CopyFiles before the
        /// paste command runs.
        /// </summary>
        private List<CopyFileInfo> mCopyFiles;
        /// <summary>
        /// None disables the paste item; Cut and AddCut make paste move files, Copy and AddCopy
        /// make it copy them.
        /// </summary>
        private CopyStatus mCopyStatus;
        /// <summary>
        /// True while a drag hovers over a node; selectNode returns early while it is set, so
        /// selections made by mDropReceiver_DragOver do not raise NodeSelected.
        /// </summary>
        private bool mDroping;
        /// <summary>
        /// Selection at the moment a drag entered, put back when the drag leaves or the drop
        /// finishes.
        /// </summary>
        private System.Windows.Forms.TreeNode mBeforeSelectedNode;
        /// <summary>
        /// Node that received the last drop, whose icon is refreshed afterwards.
        /// </summary>
        private System.Windows.Forms.TreeNode mAfterSelectedNode;
        /// <summary>
        /// Cached context menu shared by every node, created on first use by makeRClickMenu.
        /// </summary>
        private ContextMenuStrip mRClickMenu;

        /// <summary>
        /// リスト変化イベント
        /// </summary>
        public event NodeSelectedHandler NodeSelected;
        /// <summary>
        /// Raised by beforeExpand with the number of child nodes about to be filled; that count
        /// equals the number of StepTreeMake events that follow.
        /// </summary>
        public event StartTreeMakeHandler StartTreeMake;
        /// <summary>
        /// Raised once per child node after its subfolders are loaded.
        /// </summary>
        public event StepTreeMakeHandler StepTreeMake;
        /// <summary>
        /// Raised after all children of an expanding node are loaded.
        /// </summary>
        public event FinishTreeMakeHandler FinishTreeMake;

        /// <summary>
        /// Positions in the ImageList built by makeImageList, whose images are added in this same
        /// order, so adding or reordering on one side needs the other to match.
        /// </summary>
        private class ImageIndexEx
        {
            public const int CD = 0;
            public const int FD = 1;
            public const int FolderClose = 2;
            public const int FolderOpen = 3;
            public const int FolderClosePat = 4;
            public const int FolderCloseStep = 5;
            public const int FolderClosePatStep = 6;
            public const int FolderOpenPat = 7;
            public const int FolderOpenStep = 8;
            public const int FolderOpenPatStep = 9;
            public const int HDLocal = 10;
            public const int HDNet = 11;
            public const int DeskTop = 12;
        }
        /// <summary>
        /// Positions of the items in the menu built by makeRClickMenu, counting the two separators;
        /// changeMenuEnable indexes Items with them.
        /// </summary>
        private class TreeViewMenuIndex
        {
            public const int Rename = 0;
            public const int CreateFolder = 1;
            public const int DeleteFolder = 2;
            public const int Separator_1 = 3;
            public const int Paste = 4;
            public const int Separator_2 = 5;
            public const int OpenAtExplorer = 6;
            public const int Property = 7;
        }
        
        /// <summary>
        /// ディレクトリクリックイベントで渡されるフォルダパス
        /// </summary>
        /// <param name="pPath"></param>
        public delegate void NodeSelectedHandler(string pPath);

        /// <summary>
        /// Chooses which node setImageSelectNode refreshes: the current selection, the selection
        /// saved when a drag entered, or the node that received the drop.
        /// </summary>
        public enum NodeState
        {
            Select = 0,
            Before = 1,
            After = 2   
        }

        /// <summary>
        /// ツリーが作成されたとき
        /// </summary>
        /// <param name="pNum">ノード配下の個数</param>
        public delegate void StartTreeMakeHandler(int pNum);
        /// <summary>
        /// 配下パスが作成されたとき
        /// </summary>
        public delegate void StepTreeMakeHandler();
        /// <summary>
        /// 全ての作成が終了したとき
        /// </summary>
        public delegate void FinishTreeMakeHandler();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TreeViewEx()
            : base()
        {
            // Hooks events and builds the icons and drop receiver; no nodes exist until
            // RefreshTreeView runs.
            this.initializeComponent();
            mBeforeName = "";
            mIcons = null;
            NodeSelected = null;
            mDropReceiver = null;

            // No copy or cut is pending, so the paste item starts disabled.
            mCopyStatus = CopyStatus.None;
            mCopyFiles = null;
            mDroping = false;
            mBeforeSelectedNode = null;
            mAfterSelectedNode = null;

        }

        /// <summary>
        /// ﾉｰﾄﾞ選択時を実行(パス選択時)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void selectNode(object sender, TreeViewEventArgs e)
        {
            // AfterSelect handler, also called directly by reDisp and paste to re-announce the
            // current folder.
            Cursor.Current = Cursors.WaitCursor;

            // Nodes that are not TreeNodeEx are ignored.
            TreeNodeEx node = e.Node as TreeNodeEx;
            if (null == node) return;

            // Hover selections during a drag are not reported; the drop or the drag-leave later
            // restores the earlier selection.
            if (mDroping)
            {
                return;
            }

            // For example, a child "Work" under a child "Data" of the drive node whose
            // DirectoryName is "C:\" yields "C:\Data\Work".
            string strPath = this.getPathFromNode(node);

            if (null != NodeSelected)
            {
                NodeSelected(strPath);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// ﾉｰﾄﾞ再表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void reDisp(object sender, EventArgs e)
        {
            // Passing SelectedNode again makes listeners reload the current folder; selectNode
            // returns at once if nothing is selected or mDroping is set.
            selectNode(this, new System.Windows.Forms.TreeViewEventArgs(this.SelectedNode));
        }

        /// <summary>
        /// ﾏｲｺﾝﾋﾟｭｰﾀﾌｫﾙﾀﾞｰの読み込み
        /// </summary>
        public void RefreshTreeView()
        {
            // Rebuilds from scratch, so all expansion state and loaded subfolders are dropped.
            this.Nodes.Clear();

            string[] drives = System.IO.Directory.GetLogicalDrives();
            Cursor.Current = Cursors.WaitCursor;

            // desktop
            mDeskTopUserPath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // dir.Name is kept as DirectoryName, but getPathFromNode returns mDeskTopUserPath for
            // this root, recognising it by its display text.
            DirectoryInfo dir = new System.IO.DirectoryInfo(mDeskTopUserPath);
            // The desktop root is the first root node, so getNodeFromPath searches it before any
            // drive.
            TreeNodeEx node = new TreeNodeEx(TELRAVIO.Properties.Resources.Text_Tree_DeskTop, ImageIndexEx.DeskTop, ImageIndexEx.DeskTop, NodeType.Folder);
            node.ContextMenuStrip = this.makeRClickMenu();
            node.DirectoryName = dir.Name;
            node.BackColor = Color.LightPink;
            // Its direct subfolders load now with blAdd false, so later loads skip this node once
            // IsSubDirectoriesAdded is set.
            makeChildNodesFromPath(node, mDeskTopUserPath, false);
            this.Nodes.Add(node);

            // マイコンピュータ
            int imageIdx = ImageIndexEx.FolderClose;
            // Drives that are not ready, such as an empty optical drive, get no node at all.
            foreach (string nowDrive in drives)
            {
                DriveInfo di = new DriveInfo(nowDrive);
                imageIdx = ImageIndexEx.FolderClose;
                if (di.IsReady)
                {
                    // For a drive name "C:\", SplitData[0] is "C:", used in the node text and in
                    // the WMI query.
                    string[] SplitData = di.Name.Split('\\');
                    string DisplaydeviceName = di.VolumeLabel;
                    // Only CD, fixed, network and removable drives get their own icon; other kinds
                    // keep FolderClose.
                    switch (di.DriveType)
                    {
                        case DriveType.CDRom:
                            imageIdx = ImageIndexEx.CD;
                            break;
                        case DriveType.Fixed:
                            imageIdx = ImageIndexEx.HDLocal;
                            break;
                        case DriveType.Network:
                            imageIdx = ImageIndexEx.HDNet;
                            ManagementObject lqDisk = null;
                            try
                            {
                                // Asks WMI for the Win32_LogicalDisk entry of this drive letter
                                // and shows its ProviderName; if the lookup fails, the volume
                                // label stays.
                                string diskName = "Win32_LogicalDisk=\"" + SplitData[0] + "\"";
                                lqDisk = new ManagementObject(diskName);
                                DisplaydeviceName = lqDisk.Properties["ProviderName"].Value.ToString();
                            }
                            catch (Exception)
                            {
                                //"失敗"
                            }
                            break;
                        case DriveType.NoRootDirectory:
                            break;
                        case DriveType.Ram:
                            break;
                        case DriveType.Removable:
                            imageIdx = ImageIndexEx.FD;
                            break;
                        case DriveType.Unknown:
                            break;
                    }
                    // Node text is the label plus the drive letter, e.g. "Data(D:)", while
                    // DirectoryName keeps the root path "D:\" for getPathFromNode.
                    node = new TreeNodeEx(DisplaydeviceName + "(" + SplitData[0] + ")", imageIdx, imageIdx, NodeType.Drive);
                    node.ContextMenuStrip = this.makeRClickMenu();
                    node.DirectoryName = di.Name;
                    // Loads the drive's top-level folders so the drive can be expanded.
                    makeChildNodesFromNode(node);

                    if (DriveType.Network != di.DriveType)
                    {
                        foreach (TreeNodeEx FileNode in node.Nodes)
                        {
                            makeChildNodesFromNode(node);
                        }
                    }
                    this.Nodes.Add(node);
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// ﾉｰﾄﾞ取得
        /// </summary>
        /// <param name="pPath"></param>
        /// <returns></returns>
        public System.Windows.Forms.TreeNode getNodeFromPath(string pPath)
        {
            System.Windows.Forms.TreeNode findNode = null;

            // Segment 0, the drive such as "C:", is never compared; matching starts at segment 1
            // against the children of each root in turn, and the first root with a full match
            // wins.
            string[] splitData = pPath.Split(Path.DirectorySeparatorChar);
            TreeNodeCollection parentNodes = this.Nodes;
            foreach (System.Windows.Forms.TreeNode node in parentNodes)
            {
                // Only nodes already loaded can be found; for an unloaded or absent folder the
                // result is null.
                findNode = this.nodeSearchFromPath(node, splitData, 1);
                if (null != findNode)
                {
                    break;
                }
            }

            return findNode;
        }

        /// <summary>
        /// Walks down one segment per level: at index pNo it follows the first child whose Text
        /// equals that segment, and returns that child once pNo is the last index. For
        /// ["C:","Data","Work"] it matches "Data" at pNo 1, then "Work" at pNo 2. A miss at any
        /// level gives null.
        /// </summary>
        private System.Windows.Forms.TreeNode nodeSearchFromPath(System.Windows.Forms.TreeNode pNode, string[] sSplitData, int pNo)
        {
            System.Windows.Forms.TreeNode findNode = null;
            TreeNodeCollection nodes = pNode.Nodes;
            foreach (System.Windows.Forms.TreeNode node in nodes)
            {
                if (sSplitData[pNo] == node.Text)
                {
                    if (sSplitData.Length - 1 <= pNo)
                    {
                        return node;
                    }
                    else
                    {
                        findNode = this.nodeSearchFromPath(node, sSplitData, pNo + 1);
                        // Only the first sibling with matching text is followed, and its result,
                        // null or not, is returned.
                        break;
                    }
                }
            }
            return findNode;
        }

        /// <summary>
        /// Recomputes the icon of the loaded node for pPath from the folder's current contents, as
        /// paste does after files leave or arrive; it does nothing when no loaded node matches.
        /// </summary>
        public void setImageSpecialNode(string pPath)
        {
            System.Windows.Forms.TreeNode node = this.getNodeFromPath(pPath);
            if (null == node)
            {
                return;
            }

            int idx = ImageIndexEx.FolderClose;
            int idxs = ImageIndexEx.FolderOpen;
            // getImageFromPath sets both indices itself from the folder's files.
            this.getImageFromPath(pPath, ref idx, ref idxs);
            node.ImageIndex = idx;
            node.SelectedImageIndex = idxs;
        }

        /// <summary>
        /// 今の表示をbeforeにする
        /// </summary>
        /// <param name="pNodeState"></param>
        public void setImageSelectNode(NodeState pNodeState)
        {
            // Path of the chosen node, whose folder is scanned for the icon.
            string strPath = "";
            if (NodeState.Before == pNodeState)
            {
                strPath = this.getPathFromNode(mBeforeSelectedNode);
            }
            else if (NodeState.After == pNodeState)
            {
                strPath = this.getPathFromNode(mAfterSelectedNode);
            }
            else
            { 
                strPath = this.getPathFromNode(this.SelectedNode);
            }
            int idx = ImageIndexEx.FolderClose;
            int idxs = ImageIndexEx.FolderOpen;
            this.getImageFromPath(strPath, ref idx, ref idxs);
            // Root nodes (drives and the desktop) have no Parent and keep their fixed icon; only
            // folder nodes change.
            if (NodeState.Before == pNodeState)
            {
                if (null != mBeforeSelectedNode.Parent)
                {
                    mBeforeSelectedNode.ImageIndex = idx;
                    mBeforeSelectedNode.SelectedImageIndex = idxs;
                }
            }
            else if (NodeState.After == pNodeState)
            {
                if (null != mAfterSelectedNode.Parent)
                {
                    mAfterSelectedNode.ImageIndex = idx;
                    mAfterSelectedNode.SelectedImageIndex = idxs;
                }
            }
            else
            { 
                if (null != this.SelectedNode.Parent)
                {
                    this.SelectedNode.ImageIndex = idx;
                    this.SelectedNode.SelectedImageIndex = idxs;
                }
            }
        }

        /// <summary>
        /// Builds a path recursively: a root returns the desktop path or its DirectoryName, and
        /// each lower level appends its Text with Path.Combine. Since paths come from node text,
        /// renaming a node changes the path of everything below it without touching the child
        /// nodes.
        /// </summary>
        public string getPathFromNode(System.Windows.Forms.TreeNode node)
        {
            if (node.Parent == null)
            {
                // The desktop root is recognised by its display text alone.
                if (TELRAVIO.Properties.Resources.Text_Tree_DeskTop == node.Text)
                {
                    return this.mDeskTopUserPath;
                }
                else
                {
                    // Any other root must be a TreeNodeEx, as RefreshTreeView creates them.
                    TreeNodeEx firstnode = (TreeNodeEx)node;
                    return firstnode.DirectoryName;
                }
            }
            else return Path.Combine(this.getPathFromNode(node.Parent), node.Text);
        }
        /// <summary>
        /// Entries for paste; each names a directory and a base file name whose companion files are
        /// moved or copied together.
        /// </summary>
        public List<TELRAVIO.Step.CopyFileInfo> CopyFiles
        { 
            get { return mCopyFiles; }
            set { mCopyFiles = value; } 
        }
        /// <summary>
        /// Decides both whether the paste item is enabled and whether paste moves or copies; paste
        /// leaves it unchanged afterwards.
        /// </summary>
        public TELRAVIO.Step.CopyStatus CopyStatus
        {
            get { return mCopyStatus; }
            set { mCopyStatus = value; }
        } 

        /// <summary>
        /// 初期化
        /// </summary>
        private void initializeComponent()
        {
            // Lazy loading rests on this: before a node expands, each of its children gets its own
            // subfolders.
            this.BeforeExpand += new TreeViewCancelEventHandler(this.beforeExpand);
            // Every selection, including ones made in code, goes through selectNode.
            this.AfterSelect += new TreeViewEventHandler(this.selectNode);
            mIcons = this.makeImageList();
            this.ImageList = mIcons;
            // Keeps the selected folder highlighted when the tree loses focus.
            this.HideSelection = false;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mouseDown);
            // Editing is on for all nodes; beforeLabelEdit refuses it for roots.
            this.LabelEdit = true;
            this.BeforeLabelEdit += new NodeLabelEditEventHandler(this.beforeLabelEdit);
            this.AfterLabelEdit += new NodeLabelEditEventHandler(this.afterLabelEdit);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.dragEnter);
            this.DragLeave += new System.EventHandler(this.dragLeave);
            
            // Only these two exact control types are accepted for dropping.
            List<Type> acceptTypeList = new List<Type>();
            acceptTypeList.Add(typeof(PatternBlock));
            acceptTypeList.Add(typeof(DxfBlock));
            mDropReceiver = new DragDropReceiver(acceptTypeList);
            mDropReceiver.Attach(this);
            // Drop and hover arrive through DragDropReceiver, while DragEnter and DragLeave above
            // are the tree's own events; both paths share mBeforeSelectedNode and mDroping.
            mDropReceiver.Droped += new DropedEventHandler(this.mDropReceiver_Droped);
            mDropReceiver.DragOver += new OverEventHandler(this.mDropReceiver_DragOver);
        }

        /// <summary>
        /// マウスを押した記録
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mouseDown(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Right-click selects the node under the pointer before its menu opens, so the menu
            // commands, which all act on SelectedNode, target that node; the selection also raises
            // NodeSelected.
            if (System.Windows.Forms.MouseButtons.Right == e.Button)
            {
                TreeViewEx tv = sender as TreeViewEx;
                if (null == tv)
                {
                    return;
                }

                TreeNodeEx nodetobecheck = tv.GetNodeAt(e.X, e.Y) as TreeNodeEx;
                if (nodetobecheck == null)
                {
                    return;
                }
                // The menu is shared, so its items are enabled or disabled anew for each clicked
                // node.
                this.changeMenuEnable(nodetobecheck);
                TreeNodeEx node = tv.GetNodeAt(e.X, e.Y) as TreeNodeEx;
                tv.SelectedNode = node;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// フォルダクリックで実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void beforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            TreeNodeEx baseNode = e.Node as TreeNodeEx;
            if (null == baseNode)
            {
                return;
            }

            if (null != StartTreeMake)
            {
                StartTreeMake(baseNode.Nodes.Count);
            }

            TreeNodeEx node;
            // Desktop children get their path from mDeskTopUserPath and their own text.
            if (TELRAVIO.Properties.Resources.Text_Tree_DeskTop == baseNode.Text)
            {
                foreach (object obj in baseNode.Nodes)
                {
                    node = (TreeNodeEx)obj;
                    // blAdd is false, so children already loaded are skipped and each node reads
                    // the disk at most once.
                    makeChildNodesFromPath(node, Path.Combine(this.mDeskTopUserPath, node.Text), false);
                    if (null != StepTreeMake)
                    {
                        StepTreeMake();
                    }
                }
            }
            else
            {
                foreach (object obj in baseNode.Nodes)
                {
                    node = (TreeNodeEx)obj;

                    // Loading the grandchildren lets each child show an expand sign only when it
                    // has visible subfolders.
                    makeChildNodesFromNode(node);

                    if (null != StepTreeMake)
                    {
                        StepTreeMake();
                    }
                }
            }

            if (null != FinishTreeMake)
            {
                FinishTreeMake();
            }

            Cursor.Current = Cursors.Default;
        }

        int mDropReceiver_Droped(object sender, DragDropedEventArgs e)
        {
            // Returns -1 when the sender is not this tree type, and 0 otherwise, including when
            // the drop stops early.
            TreeViewEx tv = sender as TreeViewEx;
            if (null == tv)
            {
                return -1;
            }
            // Clears the hover flag so that the selection restored at the end raises NodeSelected
            // again.
            mDroping = false;
            foreach (Control obj in e.DropedItem)
            {
                Thumbnail block = null;

                // An exact type test; any other control in the drop is skipped.
                if (obj.GetType() == typeof(PatternBlock))
                {
                    block = obj as PatternBlock;
                }
                else if (obj.GetType() == typeof(DxfBlock))
                {
                    block = obj as DxfBlock;
                }
                if(null == block)
                {
                    continue;
                }

                string orgPath = block.FileName;
                // The target is the folder of the node the hover selected, keeping the file name;
                // e.g. "D:\A\x.123" dropped on "C:\B" gives "C:\B\x.123".
                string destPath = Path.Combine(this.getPathFromNode(tv.SelectedNode), Path.GetFileName(orgPath));
                // The note file name comes from Thumbnail.getNoteName; the two note paths are that
                // same name in the source and target folders.
                string notePath = Path.GetFileName(Thumbnail.getNoteName(orgPath));
                string noteOrgPath = notePath;
                notePath = Path.Combine(Path.GetDirectoryName(orgPath), notePath);
                noteOrgPath = Path.Combine(Path.GetDirectoryName(destPath), noteOrgPath);
                // Equal note paths mean source and target folder are the same; an error is shown,
                // the remaining items are not processed, and the selection stays on the hovered
                // node.
                if (notePath == noteOrgPath)
                {
                    System.Windows.Forms.MessageBox.Show(TELRAVIO.Properties.Resources.Text_Msg_Error022, "TELRAVIO",
                                                         System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                // The effect comes from the receiver's event data, and the note file follows only
                // when it exists. UIOption.AllDialogs shows the shell's progress and overwrite
                // prompts, and UICancelOption.DoNothing makes a cancel return quietly.
                if (DragDropEffects.Copy == e.Effects)
                {
                    FileSystem.CopyFile(orgPath, destPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                    if (File.Exists(notePath))
                    {
                        FileSystem.CopyFile(notePath, noteOrgPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                    }
                }
                else if (DragDropEffects.Move == e.Effects)
                {
                    FileSystem.MoveFile(orgPath, destPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                    if (File.Exists(notePath))
                    {
                       FileSystem.MoveFile(notePath, noteOrgPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                    }
                }
            }
            // Refreshes the icons of the drop target and of the folder selected before the drag,
            // whose contents may have changed if the files were moved from it.
            mAfterSelectedNode = tv.SelectedNode;
            if (null != mBeforeSelectedNode) setImageSelectNode(NodeState.Before);
            setImageSelectNode(NodeState.After);

            // Restoring the old selection runs selectNode with mDroping false, so listeners see
            // the original folder again.
            tv.SelectedNode = mBeforeSelectedNode;
            return 0;
        }

        void mDropReceiver_DragOver(object sender, System.Drawing.Point e)
        {
            this.Focus();
            TreeViewEx tv = sender as TreeViewEx;
            if (null == tv)
            {
                return;
            }
            TreeNodeEx nodetobecheck = tv.GetNodeAt(e) as TreeNodeEx;
            if (nodetobecheck == null)
            {
                return;
            }
            // Set before SelectedNode changes so that the resulting AfterSelect is not reported.
            mDroping = true;
            tv.SelectedNode = nodetobecheck;

        }

        private void keyUp(object sender, KeyEventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (null == tv)
            {
                return;
            }
            // Only F2 is handled, and only when a node is selected and editing is on.
            switch (e.KeyCode)
            {
                case Keys.F2:
                    if (tv.SelectedNode != null && tv.LabelEdit == true)
                    {
                        this.rename(tv);
                    }
                    return;
                default:
                    return;

            }
        }

        private void beforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Drive and desktop roots cannot be renamed.
            if (null == e.Node.Parent)
            {
                e.CancelEdit = true;
            }
            // Stored even when the edit is cancelled; afterLabelEdit uses it to find the folder
            // under its current name.
            mBeforeName = e.Node.Text;
        }
        
        private void afterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit produced no new text.
            if (null == e.Label) return;
            if (null == e.Node.Parent)
            {
                return;
            }
            if (mBeforeName == e.Label)
            {
                return;
            }
            // Sibling names are compared exactly; a clash shows an error and reverts the label.
            foreach (System.Windows.Forms.TreeNode node in e.Node.Parent.Nodes)
            {
                if (node != e.Node)
                {
                    if (node.Text == e.Label)
                    {
                        System.Windows.Forms.MessageBox.Show(TELRAVIO.Properties.Resources.Text_Msg_Error010, "TELRAVIO",
                                                         System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        return;
                    }
                }
            }
            // The folder on disk still has the old name, so its path is the parent path plus
            // mBeforeName.
            string nowPath = Path.Combine(getPathFromNode(e.Node.Parent), mBeforeName);
            try
            {
                // RenameDirectory takes only the new name, not a path; any failure cancels the
                // edit so the node keeps its old text.
                FileSystem.RenameDirectory(nowPath, e.Label);
            }
            catch (Exception) { e.CancelEdit = true; }
        }

        private void dragEnter(object sender, DragEventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (null == tv)
            {
                return;
            }
            // Saves the selection so it can be put back after hover selections have moved it.
            mBeforeSelectedNode = tv.SelectedNode;
            // Entry always reports Copy; whether a drop copies or moves is read later from the
            // receiver's event data.
            e.Effect = DragDropEffects.Copy;
        }

        private void dragLeave(object sender, EventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (null == tv)
            {
                return;
            }
            // Puts back the selection saved in dragEnter; mDroping is still set at this point, so
            // this restore is not reported through NodeSelected.
            tv.SelectedNode = mBeforeSelectedNode;
            mDroping = false;
        }

        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rename_menu(object sender, EventArgs e)
        {
            // Menu handlers all pass this tree; the target is always its SelectedNode, which
            // mouseDown sets on right-click.
            this.rename(this);
        }
        private void createFolder_menu(object sender, EventArgs e)
        {
            this.createFolder(this);
        }
        private void deleteFolder_menu(object sender, EventArgs e)
        {
            this.deleteFolder(this);
        }
        private void paste_menu(object sender, EventArgs e)
        {
            this.paste(this);
        }
        private void explore_menu(object sender, EventArgs e)
        {
            this.explore(this);
        }
        private void property_menu(object sender, EventArgs e)
        {
            this.property(this);
        }

        private void makeChildNodesFromNode(TreeNodeEx pParent)
        {
            // Resolves the node's path and loads its subfolders once.
            string strPath = this.getPathFromNode(pParent);
            this.makeChildNodesFromPath(pParent, strPath, false);
        }

        private void makeChildNodesFromPath(TreeNodeEx pParent, string pPath, bool blAdd)
        {
            // blAdd true forces adding even when IsSubDirectoriesAdded is set; false loads a node
            // only once.
            if (!blAdd)
            {
                if (pParent.IsSubDirectoriesAdded)
                {
                    return;
                }
            }
            FileAttributes fileAttribute;
            //子パス一覧
            List<string> subDirectories = this.getSubDirectories(pPath);
            foreach (string directory in subDirectories)
            { 
                DirectoryInfo dirInfo = new DirectoryInfo(directory);
                string[] patFiles;
                try
                {
                    // A folder whose files cannot be listed, for example for lack of access, is
                    // left out of the tree.
                    patFiles = Directory.GetFiles(directory);
                }
                catch
                {
                    continue;
                }
                // Hidden folders are left out as well.
                fileAttribute = File.GetAttributes(directory);
                //隠れファイルか否か
                if (FileAttributes.Hidden == (fileAttribute & FileAttributes.Hidden))
                {
                    continue;
                }

                int idx = ImageIndexEx.FolderClose;
                int idxs = ImageIndexEx.FolderOpen;
                // The icon shows whether the folder holds pattern or dxf files, step files, both
                // or neither.
                this.getImageFromPath(directory, ref idx, ref idxs);

                TreeNodeEx tn = new TreeNodeEx(dirInfo.Name, idx, idxs, NodeType.Folder);
                tn.ContextMenuStrip = this.makeRClickMenu();
                pParent.Nodes.Add(tn);
            }
            // Set even when nothing was added or the listing failed, so such a folder is not read
            // again on later expands.
            pParent.IsSubDirectoriesAdded = true;
        }

        /// <summary>
        /// Any error while listing pPath gives an empty list instead of an exception.
        /// </summary>
        private List<string> getSubDirectories(string pPath)
        {
            List<string> subDirectories = new List<string>();

            string[] directories = null;
            try
            {
                directories = Directory.GetDirectories(pPath);
            }
            catch
            {
                return subDirectories;
            }
            foreach (string dir in directories)
            {
                subDirectories.Add(dir);
            }
            return subDirectories;
        }

        /// <summary>
        /// イメージリスト作成
        /// </summary>
        /// <returns></returns>
        private ImageList makeImageList()
        {
            // Each Add appends at the next index, so this order must stay in step with
            // ImageIndexEx, CD at 0 through DeskTop at 12.
            ImageList iml = new ImageList();
            Bitmap bmp;
            bmp = Resources.b16_CDROM;
            // Magenta pixels become transparent; the desktop bitmap at the end is added without
            // this step.
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FD;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERCLOSE;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDEROPEN;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKCLOSE1;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKCLOSE2;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKCLOSE3;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKOPEN1;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKOPEN2;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_FOLDERPLKOPEN3;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_HD;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_NET;
            bmp.MakeTransparent(Color.Magenta);
            iml.Images.Add(bmp);
            bmp = Resources.b16_DESKTOP;
            iml.Images.Add(bmp);
            return iml;
        }

        /// <summary>
        /// patファイルか調べる
        /// </summary>
        /// <param name="extension"></param>
        /// <returns>true:patファイル false:Patファイルではない</returns>
        private bool isPatFile(string pExtension)
        {
            // Only four-character extensions including the dot pass, e.g. ".ptg" or ".123".
            if (4 != pExtension.Length)
            {
                return false;
            }
            else
            {
                bool blRes = false;
                if (".ptg" == pExtension.ToLower())
                {
                    blRes = true;
                }
                // Otherwise the three characters after the dot must parse to 100–999: ".250"
                // passes, ".045" parses to 45 and fails, ".abc" does not parse at all.
                int no = 0;
                string strCount = pExtension.Substring(1, pExtension.Length - 1);
                if (int.TryParse(strCount, out no))
                {
                    if (100 <= no && no <= 999)
                    {
                        blRes = true;
                    }
                }
                return blRes;
            }
        }
        private bool isDxfFile(string pExtension)
        {
            // Comparison is case-insensitive, so ".DXF" matches too.
            if (4 != pExtension.Length)
            {
                return false;
            }
            else
            {
                bool blRes = false;
                if (".dxf" == pExtension.ToLower())
                {
                    blRes = true;
                }
                return blRes;
            }
        }
        private bool isStepFile(string pExtension)
        {
            bool blRes = false;
            // Lower-casing lets the four step extensions match in any case.
            string strExt = pExtension.ToLower();
            if (".pgs" == strExt)
            {
                blRes = true;
            }
            if (".stp" == strExt)
            {
                blRes = true;
            }
            if (".dsg" == strExt)
            {
                blRes = true;
            }
            if (".stg" == strExt)
            {
                blRes = true;
            }
            return blRes;
        }
        /// <summary>
        /// 右クリックメニュー作成
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip makeRClickMenu()
        {
            // Every node gets this same instance, so enable states set by changeMenuEnable hold
            // until the next right-click.
            if (null != mRClickMenu) return mRClickMenu;//全ノードで共有する
            // Items are added in TreeViewMenuIndex order, separators included; each text, image
            // and handler triple uses the collection's Add(string, Image, EventHandler) overload
            // through the initializer, with a small blank bitmap as the image.
            ContextMenuStrip menu = new ContextMenuStrip()
                                    {
                                        Items = {{Resources.Text_TreeRightClick_Rename, new Bitmap(5,5), this.rename_menu},
                                                  {Resources.Text_TreeRightClick_CreateFolder, new Bitmap(5,5), this.createFolder_menu},
                                                  {Resources.Text_TreeRightClick_DeleteFolder, new Bitmap(5,5), this.deleteFolder_menu},
                                                  new ToolStripSeparator(),
                                                  {Resources.Text_TreeRightClick_Paste, new Bitmap(5,5), this.paste_menu},
                                                  new ToolStripSeparator(),
                                                  {Resources.Text_TreeRightClick_Explore, new Bitmap(5,5), this.explore_menu},
                                                  {Resources.Text_TreeRightClick_Property, new Bitmap(5,5), this.property_menu}}
                                    };
            mRClickMenu = menu;
            return menu;
        }

        /// <summary>
        /// 右クリックメニュー文字変更
        /// </summary>
        /// <param name="pNode"></param>
        private void changeMenuEnable(TreeNodeEx pNode) 
        {
            // Uses the node's own ContextMenuStrip, which is the shared menu for every node built
            // in this class.
            ToolStripItemCollection items = pNode.ContextMenuStrip.Items;
            // Drive roots cannot be renamed or deleted; folders and the desktop root can, though
            // beforeLabelEdit still refuses editing any root.
            if (NodeType.Drive == pNode.Type)
            {
                items[TreeViewMenuIndex.Rename].Enabled = false;
            }
            else
            {
                items[TreeViewMenuIndex.Rename].Enabled = true;
            }
            if (NodeType.Drive == pNode.Type)
            {
                items[TreeViewMenuIndex.DeleteFolder].Enabled = false;
            }
            else
            {
                items[TreeViewMenuIndex.DeleteFolder].Enabled = true;
            }
            // Paste is offered only while a copy or cut is pending.
            if (CopyStatus.None == mCopyStatus)
            {
                items[TreeViewMenuIndex.Paste].Enabled = false;
            }
            else
            {
                items[TreeViewMenuIndex.Paste].Enabled = true;
            }
        }

        /// <summary>
        /// 名前変更（F2）
        /// </summary>
        /// <param name="pView"></param>
        private void rename(TreeViewEx pView)
        {
            // Starts in-place editing; beforeLabelEdit and afterLabelEdit then do the checks and
            // the rename on disk.
            pView.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// フォルダ作成
        /// </summary>
        /// <param name="pView"></param>
        private void createFolder(TreeViewEx pView)
        {
            // The new folder is first made under the fixed name "Folder", then put into edit mode
            // so the user's new name is applied by afterLabelEdit as a rename.
            TreeNodeEx tn = new TreeNodeEx("Folder", ImageIndexEx.FolderClose, ImageIndexEx.FolderOpen, NodeType.Folder);
            tn.ContextMenuStrip = this.makeRClickMenu();

            string strBasePath = this.getPathFromNode(pView.SelectedNode);
            string pathName = Path.Combine(strBasePath, tn.Text);

            try
            {
                // The node is added only after the directory exists; if creation throws, nothing
                // is added and no edit starts.
                FileSystem.CreateDirectory(pathName);
                pView.SelectedNode.Nodes.Add(tn);
            }
            catch (Exception)
            {
                return;
            }
            tn.BeginEdit();
        }

        /// <summary>
        /// フォルダ削除
        /// </summary>
        /// <param name="pView"></param>
        private void deleteFolder(TreeViewEx pView)
        {
            string strPath = this.getPathFromNode(pView.SelectedNode);

            try
            {
                // The folder goes to the recycle bin after the shell's confirmation;
                // ThrowException makes a user cancel throw, so the node is removed only when
                // deletion went through, and any error leaves the tree unchanged.
                FileSystem.DeleteDirectory(strPath, UIOption.AllDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                pView.SelectedNode.Remove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="pView"></param>
        private void paste(TreeViewEx pView)
        {
            // The destination is the selected folder.
            string strDestPath = this.getPathFromNode(pView.SelectedNode);
            foreach (CopyFileInfo info in mCopyFiles)
            {
                ReadOnlyCollection<string> rofiles = null;
                // Candidate companion files share the entry's base name with seven extensions; for
                // a FileName of "A" they are "A.sek", "A.stg" and so on. Each serves as a name
                // filter on info.Directory's top level, so only files that exist come back.
                string[] parentFiles = {info.FileName + ".sek", info.FileName + ".stg", info.FileName + ".stp", info.FileName + ".bin", info.FileName + ".dsk", info.FileName + ".dsg", info.FileName + ".pgs"};
                try
                {
                    rofiles = FileSystem.GetFiles(info.Directory, Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, parentFiles);
                }
                catch (Exception)
                {
                    // An unreadable source directory skips the whole entry.
                    continue;
                }
                foreach (string org in rofiles)
                {
                    string str = org;
                    FileInfo fileInfo = new FileInfo(str);
                    // Cut moves each file; copy skips a file whose target path is the file itself,
                    // which happens when pasting into its own folder.
                    if ((CopyStatus.Cut == mCopyStatus) || (CopyStatus.AddCut == mCopyStatus))
                    {
                        FileSystem.MoveFile(str, Path.Combine(strDestPath, fileInfo.Name), UIOption.AllDialogs, UICancelOption.DoNothing);
                    }
                    else if ((CopyStatus.Copy == mCopyStatus) || (CopyStatus.AddCopy == mCopyStatus))
                    {
                        if (!str.Equals(Path.Combine(strDestPath, fileInfo.Name)))
                        {
                            FileSystem.CopyFile(str, Path.Combine(strDestPath, fileInfo.Name), UIOption.AllDialogs, UICancelOption.DoNothing);
                        }
                    }
                }
                // Each found file's folder, the source folder, has its icon recomputed, and then
                // the selected target folder.
                foreach (string path in rofiles)
                {
                    string sPath = path;
                    string parentPath = Path.GetDirectoryName(sPath);
                    this.setImageSpecialNode(parentPath);
                }
                this.setImageSelectNode(NodeState.Select);
            }
            // Re-raises the selection so listeners reload the target folder's contents.
            this.selectNode(this, new System.Windows.Forms.TreeViewEventArgs(pView.SelectedNode));
        }

        /// <summary>
        /// エクスプローラで開く
        /// </summary>
        /// <param name="pView"></param>
        private void explore(TreeViewEx pView)
        {
            string strPath = this.getPathFromNode(pView.SelectedNode);
            // Opens the folder with the shell's "explore" verb; any failure to start is ignored.
            ProcessStartInfo startinfo = new ProcessStartInfo();
            startinfo.FileName = strPath;
            startinfo.Verb = "explore";
            try
            {
                Process.Start(startinfo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <param name="pView"></param>
        private void property(TreeViewEx pView)
        {
            string strPath = this.getPathFromNode(pView.SelectedNode);
            try
            {
                // Hands the folder path to Shell32.SHObjectProperties with no owner window;
                // exceptions are ignored.
                Shell32.SHObjectProperties(IntPtr.Zero, 0x00000002, strPath, string.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scans only the top level of pPath and ignores hidden files; an error while listing pPath
        /// propagates to the caller.
        /// </summary>
        private void getImageFromPath(string pPath, ref int pidx, ref int pselectedIdx)
        {
            FileAttributes fileAttribute;
            string[] files = Directory.GetFiles(pPath);
            bool blPat = false;
            bool blSTeps = false;
            foreach (string file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                fileAttribute = File.GetAttributes(file);
                //隠れファイルか否か
                if (FileAttributes.Hidden == (fileAttribute & FileAttributes.Hidden))
                {
                    continue;
                }
                // Dxf files count the same as pattern files.
                if (this.isPatFile(fileInfo.Extension) || this.isDxfFile(fileInfo.Extension))
                {
                    blPat = true;
                }
                if (this.isStepFile(fileInfo.Extension))
                {
                    blSTeps = true;
                }
            }
            // Starts from the plain folder icons. A folder holding "a.123" and "b.stp" gets
            // FolderClosePatStep (6) and FolderOpenPatStep (9); one holding only "c.dxf" gets
            // FolderClosePat and FolderOpenPat.
            pidx = ImageIndexEx.FolderClose;
            pselectedIdx = ImageIndexEx.FolderOpen;
            if ((blPat) && (blSTeps))
            {    //pat＋STepあり
                pidx = ImageIndexEx.FolderClosePatStep;
                pselectedIdx = ImageIndexEx.FolderOpenPatStep;
            }
            else if ((blPat) && (!blSTeps))
            {   //pat有り STepなし
                pidx = ImageIndexEx.FolderClosePat;
                pselectedIdx = ImageIndexEx.FolderOpenPat;
            }
            else if ((!blPat) && (blSTeps))
            {   //Steo有り
                pidx = ImageIndexEx.FolderCloseStep;
                pselectedIdx = ImageIndexEx.FolderOpenStep;
            }
        }
    }
}
