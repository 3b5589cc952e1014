/*
 * Shows the files of one folder as a scrolling grid of thumbnails and lets the user select and
 * drag them. UpdateView disposes the previous thumbnails and lists the folder's non-hidden files.
 * For each file it keeps a PatternBlock if the file is recognised as pattern data, and for files
 * ending in .dxf it keeps a DxfBlock built from the group-code pairs that getDxfData reads. Each
 * kept thumbnail gets a grid slot from getThumbnailSize and a running index, is wired to the
 * shared selection and key handlers, and is attached to the drag sender. A thumbnail counts as
 * selected when its background is ControlDark, and the Ctrl state tracked by keyDown and keyUp
 * decides whether a click toggles one thumbnail or selects it alone.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MishinLibrary.DragDrop;

using System.Collections.Generic;
using TELRAVIO.Data.Dxf;
using System.IO;

namespace TELRAVIO.Data.Pattern
{
    /// <summary>
    /// PictureBoxを拡張したコントロール
    /// </summary>
    public class PictureBoxEx : Panel
    {
        /// <summary>
        /// 縮小画像間の隙間
        /// </summary>
        public const int THUMBNAIL_CLEARANCE = 10;

        /// <summary>
        /// スクロール量
        /// </summary>
        public const int AUTOSCROLL_WIDTH = 20;

        /// <summary>
        /// 上部マージン
        /// </summary>
        public const int UPPER_MARGIN_HEIGHT = 10;

        /// <summary>
        /// サムネイルのラベル構成領域
        /// </summary>
        public const int THUMBNAIL_LABEL_HEIGHT = 150;

        private const int POSITION_CHECK_LEVEL = 2;

        private string mDirectoryPath;          // ディレクトリパス
        private string mDirectoryPathPrev;      // 各プロパティを変更したら押す必要があるので、それを救済するため

        /// <summary>
        /// Requested column count; it may hold 0 or less, which UpdateView and getThumbnailSize
        /// treat as 1.
        /// </summary>
        private int mViewColumn;                // 横方向の画像数

        /// <summary>
        /// Created in initializeComponent. Each thumbnail is attached when shown and detached
        /// before disposal, and the BeginDrag event gets the selected thumbnails from beginDrag.
        /// </summary>
        private DragDropSender mDragSender;
        private PatternBlock __DEBUG__blk;

        /// <summary>
        /// Holds every thumbnail currently on the panel, both pattern and DXF blocks. Selection,
        /// Ctrl+A, Escape and dragging all walk this list rather than Controls.
        /// </summary>
        private List<TELRAVIO.Data.Pattern.Thumbnail> mPatternBlockList;

        /// <summary>
        /// True between a Ctrl press and its release, as seen by keyDown and keyUp on the panel or
        /// on any thumbnail.
        /// </summary>
        private bool mIsCtrlKey;
        //
        // コンストラクタ
        //
        public PictureBoxEx()
        {
            // Runs before the list is created, so nothing in initializeComponent may touch
            // mPatternBlockList.
            this.initializeComponent();
            this.mPatternBlockList = new List<TELRAVIO.Data.Pattern.Thumbnail>();
        }

        //
        // ビューの更新
        //
        public void UpdateView()
        {
            int lViewColumn;                    // 横方向に見せる画像の数
            lViewColumn = mViewColumn;
            // A column count of 0 or below would make the modulo and division in the grid
            // placement fail, so it is raised to 1.
            if (1 > lViewColumn) lViewColumn = 1;

            // Reset the scroll offset first: child Location values are relative to the scrolled
            // client area, so placing thumbnails while scrolled would shift the whole grid.
            AutoScrollPosition = new Point(0, 0);

            // 最初に削除する
            FileAttributes lAttr;
            // Every old thumbnail is removed from Controls, detached from the drag sender and
            // disposed before the list is cleared, so no stale control stays registered.
            foreach (Thumbnail lBlk in mPatternBlockList)
            {
                this.Controls.Remove(lBlk);

                mDragSender.Detach(lBlk);
                lBlk.Dispose();
            }
            mPatternBlockList.Clear();


            // A missing or hidden folder leaves the panel empty, though mDirectoryPathPrev is
            // still updated below.
            if (Directory.Exists(mDirectoryPath))
            {
                // 指定されたフォルダが隠しフォルダでなければ
                lAttr = File.GetAttributes(mDirectoryPath);
                if (FileAttributes.Hidden != (lAttr & FileAttributes.Hidden))
                {
                    // 数を初期化
                    int lIndex;
                    // lIndex counts only thumbnails actually shown, so skipped files leave no gap.
                    // It is passed to each block's constructor and sets its grid slot.
                    lIndex = 0;
                    String[] lFiles = Directory.GetFiles(mDirectoryPath);
                    Size lThumbnailSize;
                    // The size is computed once per refresh from the current panel width and
                    // column count, so a resize only takes effect on the next UpdateView.
                    lThumbnailSize = getThumbnailSize();
                    // ファイルリストを取得して、順次処理
                    foreach (String lFile in lFiles)
                    {
                        // 隠しファイルは対象外
                        lAttr = File.GetAttributes(lFile);
                        if (FileAttributes.Hidden == (lAttr & FileAttributes.Hidden)) continue;

                        // パータン情報クラスのインスタンスを生成
                        PatternBlock lBlk = new PatternBlock(lIndex, lFile, lThumbnailSize.Width, lThumbnailSize.Height);

                        // パタンデータになっていたら
                        if (PatternBlock.PatternDataType.None != lBlk.PatDataType)
                        {
                            // 表示位置を指定する
                            lBlk.Location = new Point(THUMBNAIL_CLEARANCE
                                                        + (lThumbnailSize.Width + THUMBNAIL_CLEARANCE) * (lIndex % lViewColumn),
                                                    UPPER_MARGIN_HEIGHT
                                                        + (lThumbnailSize.Height + THUMBNAIL_CLEARANCE) * (lIndex / lViewColumn)
                            );
                            // The slot above is row-major. With the 146 x 259 size from the
                            // getThumbnailSize example and 3 columns, index 4 is column 1, row 1,
                            // at (10 + 156, 10 + 269) = (166, 279). The index advances only after
                            // placing, so the next accepted file takes the next slot.
                            lIndex++;

                            lBlk.BorderStyle = BorderStyle.Fixed3D;

                            // Pattern and DXF blocks both report clicks through this one handler,
                            // which matches the reported ID against each thumbnail's ID.
                            lBlk.mSelectChanged += new Thumbnail.SelectChanged(PatternBlock_SelectChanged);

                            // キー入力のイベントを取得するために
                            lBlk.KeyDown += new KeyEventHandler(keyDown);
                            // Hooking the same handlers on every thumbnail keeps Ctrl, Ctrl+A and
                            // Escape working whichever of them has the keyboard focus.
                            lBlk.KeyUp += new KeyEventHandler(keyUp);

                            // 保持しているデータ、ヘッダ情報を元に縮小画像を描画する
                            lBlk.Draw();

                            // リストでも保持しておく、パタンの判断はリストで行う
                            mPatternBlockList.Add(lBlk);
                            // パタンの表示
                            this.Controls.Add(lBlk);

                            // Attached only after being added to the list and to Controls; the
                            // next UpdateView detaches it again before disposal.
                            mDragSender.Attach(lBlk);
                        }
                        else
                        {
                            lBlk.Dispose();
                        }

                        // Takes the text after the last dot and lowercases it, so a.DXF gives dxf;
                        // a name with no dot compares the whole path. This check runs whether or
                        // not the pattern test above accepted the file.
                        if ("dxf" == lFile.Remove(0, lFile.LastIndexOf('.') + 1).ToLower())
                        {
                            string version = "";
                            List<DxfData> dxfData = getDxfData(lFile, ref version);
                            // A null list means the file could not be opened or parsed, and an
                            // empty one holds no pairs; either way the file gets no thumbnail.
                            if (null == dxfData) continue;
                            if (0 == dxfData.Count) continue;

                            List<TELRAVIO.Data.Dxf.Block> lBlocks = new List<TELRAVIO.Data.Dxf.Block>();
                            AnalysDXF lAnalys = new AnalysDXF(dxfData);

                            {
                                // lBlocks is filled by reference and then handed to the DxfBlock
                                // constructor, together with the version string read from the
                                // header.
                                int res = lAnalys.GetBlocks(3, 2, ref lBlocks);
                                if (0 != res)
                                {
                                    // 以後の処理は行わない
                                    continue;
                                }
                                // パータン情報クラスのインスタンスを生成
                                DxfBlock lDxfBlk
                                    = new DxfBlock(lIndex
                                                   , lFile
                                                   , version
                                                   , lThumbnailSize
                                                   , lBlocks);

                                // 表示位置を指定する
                                lDxfBlk.Location = new Point(THUMBNAIL_CLEARANCE
                                                            + (lThumbnailSize.Width + THUMBNAIL_CLEARANCE) * (lIndex % lViewColumn),
                                                        UPPER_MARGIN_HEIGHT
                                                            + (lThumbnailSize.Height + THUMBNAIL_CLEARANCE) * (lIndex / lViewColumn)
                                );
                                // Uses the same running index as pattern blocks, so both kinds
                                // share one grid in file order.
                                lIndex++;

                                lDxfBlk.BorderStyle = BorderStyle.Fixed3D;

                                lDxfBlk.mSelectChanged += new Thumbnail.SelectChanged(PatternBlock_SelectChanged);

                                // キー入力のイベントを取得するために
                                lDxfBlk.KeyDown += new KeyEventHandler(keyDown);
                                lDxfBlk.KeyUp += new KeyEventHandler(keyUp);

                                // 保持しているデータ、ヘッダ情報を元に縮小画像を描画する
                                lDxfBlk.Draw();

                                // リストでも保持しておく、パタンの判断はリストで行う
                                mPatternBlockList.Add(lDxfBlk);
                                // パタンの表示
                                this.Controls.Add(lDxfBlk);

                                mDragSender.Attach(lDxfBlk);
                            }
                        }
                    }
                }
            }

            // 表示処理の終了を記録しておく
            mDirectoryPathPrev = mDirectoryPath;
        }

        //
        // パタンブロック　選択状態に変化があったら呼ばれるメソッド
        //
        private void PatternBlock_SelectChanged(int pID)
        {
            // With Ctrl held, only the clicked thumbnail flips: a ControlDark one gets
            // ShowThumbnailMenu(false), any other gets true, and the rest keep their state.
            if (mIsCtrlKey)
            {
                // パタンブロックリストのサイズだけループ
                foreach (TELRAVIO.Data.Pattern.Thumbnail lBlk in mPatternBlockList)
                {
                    // パタンブロックIDと、引数で指定されたIDが合っていれば
                    if (pID == lBlk.ID)
                    {
                        if (System.Drawing.SystemColors.ControlDark == lBlk.BackColor)
                        {
                            lBlk.ShowThumbnailMenu(false);
                        }
                        else
                        {
                            lBlk.ShowThumbnailMenu(true);
                        }
                    }
                }
            }
            else
            {

                // パタンブロックリストから該当のパタンブロックを検索
                TELRAVIO.Data.Pattern.Thumbnail lPatBlkSingle
                    = mPatternBlockList.Find(b => b.ID == pID);
                // An ID that matches no thumbnail is ignored.
                if (null == lPatBlkSingle)
                {
                    return;
                }
                // A plain click on a thumbnail that is already ControlDark changes nothing, so the
                // whole current selection stays as it is.
                if (System.Drawing.SystemColors.ControlDark == lPatBlkSingle.BackColor)
                {
                    return;
                }

                // Otherwise the clicked thumbnail gets true and every other one false, leaving a
                // single selection.
                foreach (TELRAVIO.Data.Pattern.Thumbnail lBlk in mPatternBlockList)
                {

                    if (pID == lBlk.ID)
                    {
                        lBlk.ShowThumbnailMenu(true);
                    }
                    else
                    {
                        lBlk.ShowThumbnailMenu(false);
                    }
                }
            }
        }


        //
        // フォルダパスのアクセサ
        //
        public string DirectoryPath
        {
            get
            {
                return mDirectoryPath;
            }
            // Only stores the path; the grid changes when UpdateView is next called.
            set
            {
                mDirectoryPath = value;
            }
        }

        //
        // 列数のアクセサ
        //
        public int ViewColumn
        {
            get
            {
                return mViewColumn;
            }
            // Not validated here; values below 1 are treated as one column when laying out.
            set
            {
                mViewColumn = value;
            }
        }

        //
        // パターンの個数
        //
        public int PatternCount
        {
            get {
                // Counts both pattern and DXF thumbnails created by the last UpdateView.
                return mPatternBlockList.Count;
            }
        }

        //
        // キーを押した時の動作
        //
        private void keyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                // Pressing Ctrl alone arrives as KeyData ControlKey with the Control modifier also
                // set, which is the combination matched here.
                case Keys.ControlKey | Keys.Control: mIsCtrlKey = true; break;

                // 全選択
                case Keys.A | Keys.Control:
                    // Ctrl+A passes true to every thumbnail in the list.
                    foreach (TELRAVIO.Data.Pattern.Thumbnail lBlk in mPatternBlockList)
                    {
                        lBlk.ShowThumbnailMenu(true);
                    }
                    break;

                default: break;
            }
        }

        private void keyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                // On release the modifier flag is already gone, so KeyData is just ControlKey;
                // other key-ups leave the flag unchanged.
                case Keys.ControlKey: mIsCtrlKey = false; break;

                case Keys.Escape:
                    // Escape passes false to every thumbnail in the list.
                    foreach (TELRAVIO.Data.Pattern.Thumbnail lBlk in mPatternBlockList)
                    {
                        lBlk.ShowThumbnailMenu(false);
                    }
                    break;

                default: break;
            }
        }

        #region サムネイルのドラッグ系操作
        //
        // ドラッグ
        //
        private void beginDrag(object pSender, out List<Control> pDragItems, ref Bitmap pDragImage)
        {
            // Collects every ControlDark thumbnail, in list order, as the items to drag; with
            // nothing selected the list is empty.
            List<Control> lDragList = new List<Control>();
            foreach (TELRAVIO.Data.Pattern.Thumbnail lBlk in mPatternBlockList)
            {
                if (System.Drawing.SystemColors.ControlDark == lBlk.BackColor)
                {
                    lDragList.Add(lBlk);
                }
            }

            pDragItems = lDragList;
        }
        #endregion

        private void mouseEnter(object sender, EventArgs e)
        {
            // Taking the focus on hover lets the panel receive KeyDown and KeyUp without being
            // clicked first.
            this.Focus();
        }



        //
        // イベントハンドラの追加とパスの初期値の初期化
        //
        private void initializeComponent()
        {
            this.KeyDown += new KeyEventHandler(this.keyDown);
            this.KeyUp += new KeyEventHandler(keyUp);
            this.MouseEnter += new EventHandler(mouseEnter);

            mDirectoryPath = "";
            // Defaults: an empty path and one column.
            mViewColumn = 1;

            mIsCtrlKey = false;

            // ドラッグアイコンのをいじる
            Bitmap lDragIcon = new Bitmap(Properties.Resources.b64_DragIcon);
            // Scales each pixel's alpha to 80 percent, truncated, so a fully opaque pixel goes
            // from 255 to 204; the colour channels are kept.
            for (int i = 0; i < lDragIcon.Width; i++)
            {
                for (int j = 0; j < lDragIcon.Height; j++)
                {
                    Color lColor = lDragIcon.GetPixel(i, j);
                    lDragIcon.SetPixel(i, j, Color.FromArgb((int)(lColor.A * 0.8), lColor.R, lColor.G, lColor.B));
                }
            }

            // Only these two thumbnail types are registered with the drag sender, together with
            // the panel and the faded icon.
            List<Type> lDragTypeList = new List<Type> { typeof(PatternBlock), typeof(DxfBlock) };
            mDragSender = new DragDropSender(lDragTypeList, this, lDragIcon);
            mDragSender.BeginDrag += new BeginDragEventHandler(beginDrag);
        }


        #region サイズ値の取得

        //
        // サムネイルサイズを取得
        //
        private Size getThumbnailSize()
        {
            Size lThumbnailSize;
            lThumbnailSize = new Size();
            // 列数を決定する
            int lColumnCnt;
            lColumnCnt = mViewColumn;
            // Same clamp as in UpdateView, so both compute the grid with identical column counts.
            if (1 > lColumnCnt) lColumnCnt = 1;

            // 表示する縮小画像X軸サイズを求める
            int lThumbnailSizeX;
            // The width left after the gaps and the scroll allowance is shared among the columns
            // by integer division: a 500-pixel panel with 3 columns gives (500 - 40 - 20) / 3 =
            // 146.
            lThumbnailSizeX = (Width
                                - (THUMBNAIL_CLEARANCE * (lColumnCnt + 1))
                                - AUTOSCROLL_WIDTH) / lColumnCnt;
            // A narrow panel can make the result zero or negative, so it is raised to 1.
            if (1 > lThumbnailSizeX) lThumbnailSizeX = 1;
            // Y軸サイズを求める
            int lThumbnailSizeY;
            // The image area is 3/4 of the width, truncated, and then the label height is added:
            // 146 gives 109 + 150 = 259.
            lThumbnailSizeY = (int)(lThumbnailSizeX * 3.0 / 4.0);
            lThumbnailSizeY += THUMBNAIL_LABEL_HEIGHT;

            lThumbnailSize.Width = lThumbnailSizeX;
            lThumbnailSize.Height = lThumbnailSizeY;

            return lThumbnailSize;
        }
        #endregion

        private List<DxfData> getDxfData(string pFileName, ref string version)
        {
            List<DxfData> lValues = new List<DxfData>();

            // Returns null for a missing file or one that cannot be opened, and UpdateView then
            // skips it.
            if (false == File.Exists(pFileName))
            {
                return null;
            }

            StreamReader lStr;
            try
            {
                lStr = new StreamReader(pFileName, System.Text.Encoding.GetEncoding("shift_jis"));
            }
            catch (Exception)
            {
                return null;
            }


            try
            {
                string lDataCode;
                string lData;
                lDataCode = "";
                lData = "";
                // DXF text comes in line pairs, a group code and then its value. Both are trimmed
                // and the code is parsed as an integer; a non-numeric code, or a last code line
                // with no value line, throws and makes the method return null.
                while (true)
                {
                    lDataCode = lStr.ReadLine();
                    if (null == lDataCode)
                    {
                        break;
                    }

                    lData = lStr.ReadLine();

                    lDataCode = lDataCode.Trim();
                    lData = lData.Trim();

                    lValues.Add(new DxfData(Convert.ToInt32(lDataCode), lData));
                }

            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // The reader is closed on every path, including the return from the catch.
                lStr.Close();
            }

            // Looks for the $ACADVER variable (group 9) after a group 2 HEADER entry and takes the
            // group 1 value that follows it; version stays ------ when none is found.
            bool lIsHeaderSection = false;
            version = "------";
            for (int i = 0; i < lValues.Count; i++)
            {
                if (true == lIsHeaderSection)
                {
                    // The flag is set only after the HEADER entry itself has been checked, so the
                    // search starts at the next pair.
                    if (9 == lValues[i].Group && "$ACADVER" == lValues[i].Value)
                    {
                        if (1 == lValues[i + 1].Group)
                        {
                            version = lValues[i + 1].Value;
                            break;
                        }
                    }
                }
                if (2 == lValues[i].Group && "HEADER" == lValues[i].Value)
                {
                    lIsHeaderSection = true;
                }
            }


            return lValues;
        }
    }
}
