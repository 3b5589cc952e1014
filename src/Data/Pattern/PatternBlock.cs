/*
 * Loads one sewing pattern file into a preview control and paints a scaled stitch image with
 * labels for name, type, stitch counts and note. The constructor first classifies the file by its
 * name through checkPatternFileName and then builds the child labels and menus. It decodes the
 * file through readGData, readEData or readBAData into mGADatas and mGATaioDatas, and finds the
 * record count up to the first Control value of 31. updatePosition then computes absolute points
 * and the bounding box. Drawing needs GDataChanged to size mImage to mDrawArea before
 * DrawPatternImage picks a zoom and drawPatternImage renders lines, needle squares, code marks and
 * the origin cross; Draw runs both in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TELRAVIO;
using System.Windows.Forms;
using System.Linq;

namespace TELRAVIO.Data.Pattern
{
    /// <summary>
    /// パターンブロッククラス
    /// </summary>
    public class PatternBlock : Thumbnail, Drawing
    {
        #region 定数
        public const int BLOCK_WIDTH = 70;
        public const int BLOCK_HEIGHT = 70;
        /// <summary>
        /// Side length in pixels of every needle square built in drawPatternImage. drawNeedles also
        /// uses it as both the dash and the gap length of non-sewing lines.
        /// </summary>
        public const int NEEDLE_POINT = 5;
        /// <summary>
        /// Diameter of the filled circle that drawCodes paints at records whose low five Control
        /// bits equal 6.
        /// </summary>
        public const int DSP2HP_POINT = 10;
        /// <summary>
        /// Diameter of the outlined circle that drawCodes paints at every other record code it does
        /// not skip.
        /// </summary>
        public const int DSPCODE_POINT = 10;
        /// <summary>
        /// Height given to the file name and total stitch labels in updateText and to the toolbar.
        /// relayoutControl also subtracts it from the block width for the note label.
        /// </summary>
        public const int MARGIN = 20;
        #endregion

        #region 変数
        /// <summary>
        /// Brush for the filled code-6 circles. It is public, so callers may change it before a
        /// redraw.
        /// </summary>
        public Brush DSP2HP_COLOR = Brushes.Magenta;
        /// <summary>
        /// Colour of the outlined code circles. drawCodes builds a one-pixel pen from this brush
        /// for each circle.
        /// </summary>
        public Brush DSPCODE_COLOR = Brushes.Magenta;
        /// <summary>
        /// Starting value of mNeedleColor, which colours both the connecting lines and the squares
        /// of ordinary needles.
        /// </summary>
        private Color NORMAL_NEEDLE = Color.White;
        private Color SELECTED_NEEDLE = Color.Yellow;
        private Color UNDECIDED_NEEDLE = Color.Red;
        /// <summary>
        /// Fill colour for needle squares whose tacking flag is set, meaning either of the top two
        /// bits of the record's mGATaioDatas word.
        /// </summary>
        private Color BACKTACKING_NEEDLE = Color.SkyBlue;
        /// <summary>
        /// Pen colour of the 20-pixel cross that drawOrgBlock draws at the first drawn point.
        /// </summary>
        private Color ORIGIN_COLOR = Color.Red;
        private Label mCTitlePatternNo;
        
        private Label mCTitleFileName;
        private Label mCTitleDataType;
        private Label mCTitleSewingNo;

        /// <summary>
        /// Top-right label with the total stitch count. updateText first fills it from mHeader.
        /// readPatternData overwrites it for G and E data, and readBAData overwrites it for A and
        /// BA data.
        /// </summary>
        private Label mCTotalStitch;

        private Label mCPatternNo;
        private Label mCFileName;
        private Label mCDataType;
        private Label mCSewingNo;
        /// <summary>
        /// Off-screen bitmap that is recreated at mDrawArea's size in GDataChanged, drawn into, and
        /// then shown through mDrawArea.Image. It stays null until GDataChanged runs, so the
        /// drawing calls depend on that call coming first.
        /// </summary>
        private Bitmap mImage;
        /// <summary>
        /// Header as last read by readGAData. updateText reads its record count and the default
        /// constructor reads its sew count.
        /// </summary>
        private GARDATIA.stHead mHeader;
        private GARDATIA.GData[] mGDatas;
        /// <summary>
        /// One 16-bit word per record, kept index-aligned with mGADatas by the readers.
        /// drawPatternImage marks a needle as tacking when either bit selected by the mask 0xC000
        /// is set.
        /// </summary>
        private short[] mGATaioDatas;
        /// <summary>
        /// Decoded records, each holding Control, ZPos and a relative XPos/YPos move. Only the low
        /// five bits of Control select how drawing and bounds treat a record, except in the
        /// constructor's terminator search and the lead-in scan, which compare the full byte.
        /// </summary>
        private GARDATIA.GAData[] mGADatas;
        /// <summary>
        /// Cumulative absolute positions from updatePosition. Index 0 is mStartPosition and index
        /// i+1 is the position after record i, so it needs one slot more than mBADataCount.
        /// </summary>
        private PointF[] mAbsPoints;
        /// <summary>
        /// Midpoint of the bounding box. drawPatternImage subtracts it from the start position so
        /// the pattern lands centred on the output.
        /// </summary>
        private PointF mCenter;
        /// <summary>
        /// Pattern-space position of the first record. It seeds the bounds, and when it is nonzero
        /// drawPatternImage skips leading move records even for a first block.
        /// </summary>
        private PointF mStartPosition;
        /// <summary>
        /// Per-record needle positions in drawing units. drawPatternImage resizes the array to
        /// mBADataCount and rebuilds it on every call.
        /// </summary>
        private PointF[] mNeedles;
        private PointF mMin;
        private PointF mMax;
        /// <summary>
        /// Starting value of the zoom in DrawPatternImage; the constructor sets it to 1.
        /// </summary>
        private float mZoomRate;
        /// <summary>
        /// When true and mStartPosition is the origin, drawPatternImage draws leading move records
        /// instead of folding them into an offset.
        /// </summary>
        public bool mIsFirstBlock;
        /// <summary>
        /// Gates drawCodes; when false, no code circles are painted.
        /// </summary>
        private bool mIsDispCode;
        /// <summary>
        /// Number of records to process. It is the index of the first record whose Control equals
        /// 31, plus one, so the terminator is included. drawPatternImage draws nothing when it is
        /// zero or less.
        /// </summary>
        private Int16 mBADataCount;
        /// <summary>
        /// Colour used for the connecting lines and the non-tacking needle squares.
        /// </summary>
        private Color mNeedleColor;
        /// <summary>
        /// When set, drawPatternImage draws a red frame one pixel inside the control's bounds.
        /// </summary>
        private bool mIsActive;
        /// <summary>
        /// When set, a black frame is drawn around the full image edge.
        /// </summary>
        private bool mIsBoxed;
        private PatternDataType mPatDataType;
        /// <summary>
        /// Display strings read by the detail window. readPatternData resets the size, version,
        /// thickness and table fields to "-" and the readers replace them on success.
        /// </summary>
        public string mPatternNo;
        public string mPatternName;
        public string mTotalStitches;
        public string mActualStitches;
        public string mType;
        public string mDate;
        public string mGDataSize;
        public string mADataSize;
        public string mDataVer;
        public string mThickness;
        public string mTableNo;
        #endregion

        #region 公開型
        /// <summary>
        /// パターンイメージ取得
        /// </summary>
        public Bitmap Image { get { return mImage; } }
        /// <summary>
        /// 最小位置取得・設定
        /// </summary>
        public PointF Min { get { return mMin; } set { mMin = value; } }
        /// <summary>
        /// 最大位置取得・設定
        /// </summary>
        public PointF Max { get { return mMax; } set { mMax = value; } }
        /// <summary>
        /// パターン種別取得
        /// </summary>
        public PatternDataType PatDataType { get { return mPatDataType; } }
        #endregion

        #region 針位置
        /// <summary>
        /// Screen rectangle and tacking flag for one drawn point. It is a struct, so an entry in a
        /// List must be copied out, changed and written back, as drawPatternImage does.
        /// </summary>
        private struct NeedlePoint
        {
            private RectangleF mRect;
            private bool mIsTacking;
            public RectangleF Rect
            {
                get { return mRect; }
                set { mRect = value; }
            }

            public bool IsTacking
            {
                get { return mIsTacking; }
                set { mIsTacking = value; }
            }
        }
        #endregion

        #region public
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public PatternBlock()
        {
            // Builds the child controls without loading a file. The record count comes from
            // mHeader, which no reader has filled at this point.
            initializeComponent();
            mBADataCount = (short)mHeader.ushGASewCount;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pID">識別ID</param>
        /// <param name="pFileName">パス付きファイル名</param>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        public PatternBlock(int pID, string pFileName, int pWidth, int pHeight)
        {
            int bRet;
            // Name classification runs before anything else. If it fails, the block gets no size,
            // handlers, child controls or buffers.
            PatternDataType bPatDataType = PatternDataType.None;
            int bSafePatternNo = 0;

            // Parses the data type and pattern number out of the file name; a nonzero return means
            // the name matches no supported type.
            bRet = checkPatternFileName(pFileName, ref bPatDataType, ref bSafePatternNo);
            mPatDataType = bPatDataType;

            if (0 == bRet)
            {
                // Must be set before updateText, which derives the displayed file name and pattern
                // name from it.
                mFilePathName = pFileName;

                // Set before initializeComponent because relayoutControl places every label from
                // this.Width.
                Size = new Size(pWidth, pHeight);

                this.Click += new EventHandler(click);

                this.initializeComponent();

                //タイトル表示
                updateText();

                // The readers copy into these arrays by index, so they must exist before
                // readPatternData. mNeedles starts with one slot and is resized on the first draw.
                mGDatas = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];
                mGADatas = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
                mAbsPoints = new System.Drawing.PointF[20001];
                mGATaioDatas = new short[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
                mNeedles = new PointF[1];
                mMin = new PointF();
                mMax = new PointF();
                mZoomRate = 1.0f;
                mIsFirstBlock = true;
                mNeedleColor = NORMAL_NEEDLE;
                mIsDispCode = true;
                mID = pID;

                // Fills mGADatas and mGATaioDatas through the chosen reader and sets the labels.
                // Anything but 0 leaves the block without bounds or paint styles.
                bRet = readPatternData(pFileName, bPatDataType, bSafePatternNo);
                if (0 == bRet)
                {
                    // Searches for the terminator by exact Control value 31. For Controls 1,1,3,31
                    // the count becomes 4. If no record matches, mBADataCount keeps its prior
                    // value, which is 0 for a fresh instance, so nothing is drawn.
                    for (int i = 0; i < mGADatas.Length; i++)
                    {
                        if (31 == mGADatas[i].Control)
                        {
                            mBADataCount = (short)(i + 1);
                            break;
                        }
                    }
                    // Computes mAbsPoints, the bounding box and mCenter from the records just
                    // counted.
                    updatePosition();

                    // User painting, a transparent background colour and repainting on resize are
                    // enabled together with double buffering to avoid flicker on redraw.
                    this.SetStyle(
                        ControlStyles.UserPaint |
                        ControlStyles.SupportsTransparentBackColor |
                        ControlStyles.ResizeRedraw, true);
                    this.DoubleBuffered = true;
                }
            }
        }

        /// <summary>
        /// パターンイメージ描画
        /// </summary>
        /// <param name="pWidth">パターンの幅</param>
        /// <param name="pHeight">パターンの高さ</param>
        public void DrawPatternImage(float pWidth, float pHeight)
        {
            // pWidth and pHeight are the pattern extent in pattern units; the zoom maps that
            // extent onto mImage.
            float aZoomRate = mZoomRate;

            if (this.Width < pWidth || this.Height < pHeight)
            {
                if (pHeight < pWidth)
                {
                    aZoomRate = this.Width / pWidth;
                }
                else
                {
                    aZoomRate = this.Height / pHeight;
                }

                aZoomRate *= 0.9f;
            }

            // The final zoom is the image-fit rate with a 10 percent margin. For a 200x150 image
            // and a 400x100 extent, the ratios are 0.5 and 1.5, so the rate is 0.5 and the zoom
            // 0.45. Draw passes half the bounding-box size, which doubles the result.
            aZoomRate = getImageFitZoomRate(pWidth, pHeight) * 0.9f;

            // The target size passed equals mImage's size, so drawPatternImage takes its direct
            // branch and clears the image before painting.
            using (Graphics aGraphics = Graphics.FromImage(mImage))
            {
                //描画
                drawPatternImage(
                    mImage.Width,
                    mImage.Height,
                    aZoomRate,
                    true,
                    aGraphics,
                    false,
                    false,
                    new PointF()
                    );
            }

            // The black background shows through wherever the cleared image stays transparent.
            mDrawArea.BackColor = Color.Black;
            mDrawArea.Image = mImage; 
        }

        /// <summary>
        /// Gデータ変更通知
        /// </summary>
        public void GDataChanged()
        {
            // Relayout runs first so mDrawArea has its current size. The old bitmap is disposed
            // before a new one of that size replaces it. updatePosition then recomputes the bounds
            // for the changed records.
            relayoutControl();
            if (null != mImage)
            {
                mImage.Dispose();
            }
            mImage = DxfBitmap.GetBitmap(mDrawArea.Width, mDrawArea.Height);
            updatePosition();
        }

        /// <summary>
        /// パターン描画
        /// </summary>
        public void Draw()
        {
            // GDataChanged must precede the draw because it creates mImage and refreshes the
            // bounds that the half-extent arguments are built from.
            GDataChanged();
            DrawPatternImage((this.Max.X - this.Min.X) / 2.0f, (this.Max.Y - this.Min.Y) / 2.0f);
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// パターン詳細ウィンドウを表示
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void mPatternInfo_Click(object sender, EventArgs e)
        {
            // Opens the detail window modally for this block; it reads the public display strings.
            TELRAVIO.Window.DispDetails aDetailWindow = new TELRAVIO.Window.DispDetails(this);
            aDetailWindow.ShowDialog();
        }
        #endregion


        #region 内部処理
        /// <summary>
        /// コントロールを作成して配置する
        /// </summary>
        private void initializeComponent()
        {
            // One 8-point sans-serif font is shared by every label created below.
            System.Drawing.Font fn = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.0F);
            // Every label and the picture box get the same click, mouse and double-click handlers,
            // so a press anywhere on the block behaves the same.
            mCTotalStitch = new Label();
            mCTotalStitch.Font = fn;
            {
                mCTotalStitch.Text = "TotalStitch";
                mCTotalStitch.TextAlign = ContentAlignment.TopRight;
                mCTotalStitch.ForeColor = Color.Red;
                mCTotalStitch.BackColor = Color.Transparent;
                mCTotalStitch.Click += new EventHandler(mCLabelCommon_Click);
                mCTotalStitch.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTotalStitch.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTotalStitch.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTotalStitch.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTotalStitch);

            // File name label at the top left. updateText and relayoutControl size it to the
            // measured text width.
            mCSafeFileName = new Label();
            mCSafeFileName.Font = fn;
            {
                mCSafeFileName.Text = "FileName";
                mCSafeFileName.ForeColor = Color.Blue;
                mCSafeFileName.BackColor = Color.Transparent;
                mCSafeFileName.Click += new EventHandler(mCLabelCommon_Click);
                mCSafeFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCSafeFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCSafeFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCSafeFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCSafeFileName);

            // Hidden toolbar placed just under the file name label. Its five buttons call the same
            // handlers as the context menu from makeSelectMenu.
            mClickMenu = new ToolStrip();
            mClickMenu.Size = new Size(80, MARGIN);
            mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + 5 + 2);
            mClickMenu.Dock = DockStyle.None;
            mClickMenu.GripStyle = ToolStripGripStyle.Hidden;
            mClickMenu.Visible = false;

            mClickMenuMemo = new ToolStripButton();
            Bitmap icon_memo = TELRAVIO.Properties.Resources.b16_Rem;
            mClickMenuMemo.Image = icon_memo;
            // The top-left pixel of each icon is treated as the transparent colour; the same is
            // done for the other four buttons.
            mClickMenuMemo.ImageTransparentColor = icon_memo.GetPixel(0, 0);
            mClickMenuMemo.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Note;
            mClickMenuMemo.Click += new EventHandler(mInputNote_Click);
            mClickMenu.Items.Add(mClickMenuMemo);

            mClickMenuEdit = new ToolStripButton();
            Bitmap icon_edit = TELRAVIO.Properties.Resources.b16_Edit;
            mClickMenuEdit.Image = icon_edit;
            mClickMenuEdit.ImageTransparentColor = icon_edit.GetPixel(0, 0);
            mClickMenuEdit.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Edit;
            mClickMenuEdit.Click += new EventHandler(mClickMenuEditPattern_Click);
            mClickMenu.Items.Add(mClickMenuEdit);

            mClickMenuDelete = new ToolStripButton();
            Bitmap icon_delete = TELRAVIO.Properties.Resources.b16_DELETE;
            mClickMenuDelete.Image = icon_delete;
            mClickMenuDelete.ImageTransparentColor = icon_delete.GetPixel(0, 0);
            mClickMenuDelete.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Delete;
            mClickMenuDelete.Click += new EventHandler(mClickMenuDelete_Click);
            mClickMenu.Items.Add(mClickMenuDelete);

            mClickMenuRename = new ToolStripButton();
            Bitmap icon_rename = TELRAVIO.Properties.Resources.b16_RENAME;
            mClickMenuRename.Image = icon_rename;
            mClickMenuRename.ImageTransparentColor = icon_rename.GetPixel(0, 0);
            mClickMenuRename.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Rename;
            mClickMenuRename.Click += new EventHandler(mClickMenuRename_Click);
            mClickMenu.Items.Add(mClickMenuRename);

            mClickMenuPatInfo = new ToolStripButton();
            Bitmap icon_detail = TELRAVIO.Properties.Resources.b16_Details2;
            mClickMenuPatInfo.Image = icon_detail;
            mClickMenuPatInfo.ImageTransparentColor = icon_detail.GetPixel(0, 0);
            mClickMenuPatInfo.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Detailed;
            mClickMenuPatInfo.Click += new EventHandler(mPatternInfo_Click);
            mClickMenu.Items.Add(mClickMenuPatInfo);
            Controls.Add(mClickMenu);

            // Picture box that shows mImage. It forwards mouse events like the labels, so clicks
            // on the preview reach the block handlers.
            mDrawArea = new PictureBox();
            mDrawArea.BorderStyle = BorderStyle.None;
            mDrawArea.Click += new EventHandler(mCLabelCommon_Click);
            mDrawArea.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mDrawArea.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mDrawArea.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mDrawArea.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            Controls.Add(mDrawArea);

            // Title and value labels are built in pairs. relayoutControl puts titles in the left
            // column and values in the right. Their placeholder texts are replaced by updateText
            // and readPatternData.
            mCTitlePatternNo = new Label();
            mCTitlePatternNo.Font = fn;
            {
                mCTitlePatternNo.Text = "PatternNo";
                mCTitlePatternNo.ForeColor = Color.Black;
                mCTitlePatternNo.Click += new EventHandler(mCLabelCommon_Click);
                mCTitlePatternNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTitlePatternNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTitlePatternNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTitlePatternNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTitlePatternNo);

            mCPatternNo = new Label();
            mCPatternNo.Font = fn;
            {
                mCPatternNo.Text = "PatternNo";
                mCPatternNo.ForeColor = Color.Black;
                mCPatternNo.Click += new EventHandler(mCLabelCommon_Click);
                mCPatternNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCPatternNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCPatternNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCPatternNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCPatternNo);

            mCTitleFileName = new Label();
            mCTitleFileName.Font = fn;
            {
                mCTitleFileName.Text = "DataType";
                mCTitleFileName.ForeColor = Color.Black;
                mCTitleFileName.Click += new EventHandler(mCLabelCommon_Click);
                mCTitleFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTitleFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTitleFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTitleFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTitleFileName);

            //FileName-item
            mCFileName = new Label();
            mCFileName.Font = fn;
            {
                mCFileName.Text = "DataType";
                mCFileName.ForeColor = Color.Black;
                mCFileName.Click += new EventHandler(mCLabelCommon_Click);
                mCFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCFileName);

            //DataType-Item
            mCTitleDataType = new Label();
            mCTitleDataType.Font = fn;
            {
                mCTitleDataType.Text = "DataType";
                mCTitleDataType.ForeColor = Color.Black;
                mCTitleDataType.Click += new EventHandler(mCLabelCommon_Click);
                mCTitleDataType.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTitleDataType.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTitleDataType.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTitleDataType.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTitleDataType);

            //DataType-item
            mCDataType = new Label();
            mCDataType.Font = fn;
            {
                mCDataType.Text = "DataType";
                mCDataType.ForeColor = Color.Black;
                mCDataType.Click += new EventHandler(mCLabelCommon_Click);
                mCDataType.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCDataType.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCDataType.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCDataType.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCDataType);

            //SewingNo-item
            mCTitleSewingNo = new Label();
            mCTitleSewingNo.Font = fn;
            {
                mCTitleSewingNo.Text = "SewingNo";
                mCTitleSewingNo.ForeColor = Color.Black;
                mCTitleSewingNo.Click += new EventHandler(mCLabelCommon_Click);
                mCTitleSewingNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTitleSewingNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTitleSewingNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTitleSewingNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTitleSewingNo);

            //SewingNo-item
            mCSewingNo = new Label();
            mCSewingNo.Font = fn;
            {
                mCSewingNo.Text = "SewingNo";
                mCSewingNo.ForeColor = Color.Black;
                mCSewingNo.Click += new EventHandler(mCLabelCommon_Click);
                mCSewingNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCSewingNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCSewingNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCSewingNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCSewingNo);

            //Memo-item
            mCTitleNote = new Label();
            mCTitleNote.Font = fn;
            {
                mCTitleNote.Text = "Note";
                mCTitleNote.ForeColor = Color.Black;
                mCTitleNote.Click += new EventHandler(mCLabelCommon_Click);
                mCTitleNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCTitleNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCTitleNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCTitleNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCTitleNote);

            //Memo-item
            mCNote = new Label();
            mCNote.Font = fn;
            {
                mCNote.Text = "Note";
                mCNote.ForeColor = Color.Black;
                mCNote.Click += new EventHandler(mCLabelCommon_Click);
                mCNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                mCNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                mCNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                mCNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            }
            Controls.Add(mCNote);

            // Layout has to run before the first draw because GDataChanged sizes mImage from
            // mDrawArea.
            relayoutControl();
            ContextMenuStrip = makeSelectMenu();
        }

        /// <summary>
        /// パターンイメージ描画
        /// </summary>
        /// <param name="pWidth">幅</param>
        /// <param name="pHeight">高さ</param>
        /// <param name="pZoomRate">拡大率</param>
        /// <param name="pDrawNeedle">針位置を描くか</param>
        /// <param name="pGraphics">描画先</param>
        /// <param name="pHasInternalOffset">自身の位置だけずらすか</param>
        /// <param name="pHasExternalOffset">外部のオフセットだけずらすか</param>
        /// <param name="pExternalOffset">外部のオフセット</param>
        private void drawPatternImage(
            float pWidth,
            float pHeight,
            float pZoomRate,
            bool pDrawNeedle,
            Graphics pGraphics,
            bool pHasInternalOffset,
            bool pHasExternalOffset,
            PointF pExternalOffset)
        {
            // With no records, nothing is painted, not even the frames or the origin cross.
            if (mBADataCount <= 0)
            {
                return;
            }

            // Keeps one needle position per record; the array is created or resized when the
            // record count differs.
            if (null == mNeedles)
            {
                mNeedles = new PointF[mBADataCount];
            }
            if (mNeedles.Length != mBADataCount)
            {
                Array.Resize(ref mNeedles, mBADataCount);
            }

            PointF aProcessPoint;
            PointF aCenterPoint;
            PointF aHPPoint = new PointF();
            NeedlePoint aNeedleRange = new NeedlePoint();
            int bFirstSewindex = 0;

            List<PointF> bDrawPointer = new List<PointF>();
            List<bool> bLineType = new List<bool>();
            List<NeedlePoint> bNeedle = new List<NeedlePoint>();

            // The output centre is converted into pattern units with Unit.DrawToGARDATIA. All
            // accumulation below happens in those units, and points go back through
            // Unit.GARDATIAToDraw at the end.
            PointF bDstCenterPoint = new PointF(pWidth / 2, pHeight / 2);
            bDstCenterPoint = Unit.DrawToGARDATIA(bDstCenterPoint);

            // Offset of the start position from the bounding-box centre, scaled by the zoom. For
            // centre (100,60), offset (-20,10) and zoom 2, the first point becomes (60,40) because
            // Y is subtracted.
            aProcessPoint = new PointF((mStartPosition.X - mCenter.X), (mStartPosition.Y - mCenter.Y));
            aProcessPoint.X = aProcessPoint.X * pZoomRate;
            aProcessPoint.Y = aProcessPoint.Y * pZoomRate;

            // bDrawPointer, bNeedle and bLineType are parallel lists, and entry 0 of each stands
            // for the start point. Every append below adds one entry to all three so their indices
            // stay aligned.
            bDrawPointer.Add(new PointF());
            bNeedle.Add(new NeedlePoint());
            bLineType.Add(false);
            bDrawPointer[0] = new PointF((bDstCenterPoint.X + aProcessPoint.X), (bDstCenterPoint.Y - (aProcessPoint.Y)));
            mNeedles[0] = new PointF((bDstCenterPoint.X + aProcessPoint.X), (bDstCenterPoint.Y - (aProcessPoint.Y)));

            // Unless this is a first block at the origin, leading records whose Control is exactly
            // 3 or 27 are counted and their moves summed into aHPPoint. For moves 3(+5,0) and
            // 27(0,+2) followed by 1, bFirstSewindex becomes 2 and aHPPoint (5,2).
            if (!mIsFirstBlock || (0 != mStartPosition.X || 0 != mStartPosition.Y))
            {
                for (bFirstSewindex = 0;
                     bFirstSewindex < mBADataCount;
                     bFirstSewindex++)
                {
                    if (mGADatas[bFirstSewindex].Control != 03 && mGADatas[bFirstSewindex].Control != 27)
                    {
                        break;
                    }
                    else
                    {
                        aHPPoint.X += mGADatas[bFirstSewindex].XPos;
                        aHPPoint.Y += mGADatas[bFirstSewindex].YPos;
                    }
                }
            }

            PointF bMoveReference = new PointF();
            PointF bDrawReference = new PointF();
            // Record i-1 produces needle i. Only records at or after bFirstSewindex are appended
            // to the drawing lists, so the lead-in is not drawn as lines, and its total returns
            // later through aPatternOffset.
            int i = 1;
            for (; i < mBADataCount; i++)
            {
                NeedlePoint aDrawNeedle = new NeedlePoint();
                aDrawNeedle.Rect = new RectangleF();

                // The 16-bit word widens to int before the mask, so a set top bit still yields a
                // positive nonzero value and marks tacking.
                if (0 < (mGATaioDatas[i - 1] & 0xC000))
                {
                    aDrawNeedle.IsTacking = true;
                }
                else
                {
                    aDrawNeedle.IsTacking = false;
                }

                // Only the low five Control bits choose the case, so values differing in the upper
                // three bits are treated alike.
                switch (mGADatas[i - 1].Control & 0x1F)
                {
                    // Code 1 moves the needle and appends a segment flagged true, which
                    // drawNeedles draws solid.
                    case 1:
                        {
                            mNeedles[i] = new PointF();
                            bMoveReference.X += mGADatas[i - 1].XPos;
                            bMoveReference.Y += mGADatas[i - 1].YPos;

                            mNeedles[i].X = mNeedles[0].X + bMoveReference.X * pZoomRate;
                            mNeedles[i].Y = mNeedles[0].Y - (bMoveReference.Y * pZoomRate);
                            if (bFirstSewindex < i)
                            {
                                bDrawReference.X += mGADatas[i - 1].XPos;
                                bDrawReference.Y += mGADatas[i - 1].YPos;

                                //zoom
                                bDrawPointer.Add(new PointF((bDrawPointer[0].X + bDrawReference.X * pZoomRate), (bDrawPointer[0].Y - (bDrawReference.Y * pZoomRate))));
                                bNeedle.Add(aDrawNeedle);
                                bLineType.Add(true);
                            }
                            break;
                        }
                    // Codes 3 and 27 move exactly like code 1, but their segments are flagged
                    // false and drawn dashed.
                    case 3:
                    case 27:
                        {
                            mNeedles[i] = new PointF();
                            bMoveReference.X += mGADatas[i - 1].XPos;
                            bMoveReference.Y += mGADatas[i - 1].YPos;

                            mNeedles[i].X = mNeedles[0].X + bMoveReference.X * pZoomRate;
                            mNeedles[i].Y = mNeedles[0].Y - (bMoveReference.Y * pZoomRate);

                            if (bFirstSewindex < i)
                            {
                                bDrawReference.X += mGADatas[i - 1].XPos;
                                bDrawReference.Y += mGADatas[i - 1].YPos;

                                //zoom
                                bDrawPointer.Add(new PointF((bDrawPointer[0].X + bDrawReference.X * pZoomRate), (bDrawPointer[0].Y - (bDrawReference.Y * pZoomRate))));
                                bNeedle.Add(aDrawNeedle);
                                bLineType.Add(false);
                            }
                            break;
                        }
                    // Any other code does not move. It repeats the previous needle and the last
                    // drawn point, so the lists stay aligned with a zero-length step.
                    default:
                        {
                            mNeedles[i].X = mNeedles[i - 1].X;
                            mNeedles[i].Y = mNeedles[i - 1].Y;
                            if (bFirstSewindex < i)
                            {
                                bDrawPointer.Add(new PointF(bDrawPointer[bDrawPointer.Count - 1].X, bDrawPointer[bDrawPointer.Count - 1].Y));
                                bNeedle.Add(aDrawNeedle);
                                bLineType.Add(false);
                            }
                            break;
                        }
                }
            }

            // Each point gets the lead-in offset back (Y subtracted, as at the start) and is
            // converted to drawing units. A NEEDLE_POINT square is then centred on it. A point at
            // (40,30) gives the square (37.5,27.5,5,5).
            PointF[] aDrawPatterns = new PointF[bDrawPointer.Count];
            PointF aPatternOffset = new PointF((aHPPoint.X * pZoomRate), (aHPPoint.Y * pZoomRate));
            float bNeedleSize = NEEDLE_POINT;
            for (i = 0; i < bDrawPointer.Count; i++)
            {
                aCenterPoint = new PointF(bDrawPointer[i].X + aPatternOffset.X, bDrawPointer[i].Y - aPatternOffset.Y);

                bDrawPointer[i] = Unit.GARDATIAToDraw(aCenterPoint);
                aDrawPatterns[i] = bDrawPointer[i];

                aNeedleRange = bNeedle[i];
                RectangleF aNeedleRect = aNeedleRange.Rect;
                aNeedleRect.X = aDrawPatterns[i].X - (bNeedleSize) / 2;
                aNeedleRect.Y = aDrawPatterns[i].Y - (bNeedleSize) / 2;
                aNeedleRect.Width = bNeedleSize;
                aNeedleRect.Height = bNeedleSize;
                aNeedleRange.Rect = aNeedleRect;
                bNeedle[i] = aNeedleRange;
            }
            // Converts every needle position, including those of non-drawn records, from pattern
            // units to drawing units.
            for (i = 0; i < mNeedles.Length; i++)
            {
                mNeedles[i] = Unit.GARDATIAToDraw(mNeedles[i]);
            }
            // Needles of the skipped lead-in are moved onto the first drawn needle, so they do not
            // remain at the unshifted start.
            for (i = 0; i < bFirstSewindex; i++)
            {
                mNeedles[i].X = mNeedles[bFirstSewindex].X;
                mNeedles[i].Y = mNeedles[bFirstSewindex].Y;
            }

            // Shifts every point and square by this control's Location, so the pattern can be
            // drawn onto a surface that uses the parent's coordinates.
            if (pHasInternalOffset)
            {
                for (int j = 0; j < aDrawPatterns.Length; j++)
                {
                    aDrawPatterns[j].X += Location.X;
                    aDrawPatterns[j].Y += Location.Y;
                }
                for (int j = 0; j < bNeedle.Count; j++)
                {
                    NeedlePoint aPoint = bNeedle[j];
                    RectangleF aRectF = aPoint.Rect;
                    aRectF.X = aRectF.X + Location.X;
                    aRectF.Y = aRectF.Y + Location.Y;
                    aPoint.Rect = aRectF;
                    bNeedle[j] = aPoint;
                }
            }

            // Applies a caller-supplied shift on top of, or instead of, the Location shift.
            if (pHasExternalOffset)
            {
                for (int j = 0; j < aDrawPatterns.Length; j++)
                {
                    aDrawPatterns[j].X += pExternalOffset.X;
                    aDrawPatterns[j].Y += pExternalOffset.Y;
                }
                for (int j = 0; j < bNeedle.Count; j++)
                {
                    NeedlePoint aPoint = bNeedle[j];
                    RectangleF aRectF = aPoint.Rect;
                    aRectF.X += pExternalOffset.X;
                    aRectF.Y += pExternalOffset.Y;
                    aPoint.Rect = aRectF;
                    bNeedle[j] = aPoint;
                }
            }

            // Splits the points into runs of equal line type so each run can be drawn with one pen
            // style. The boundary point is repeated in both runs so they join. For types T,T,T,F,F
            // the runs are {p0,p1,p2} and {p2,p3,p4}.
            List<PointF[]> aDrawPointsList = new List<PointF[]>();
            List<PointF> aSplittedPoints = new List<PointF>();
            bool lineTypeChanged = false;

            if (1 < bLineType.Count)
            {
                // The start point has no segment of its own, so it takes the type of the first
                // segment and joins the first run.
                bLineType[0] = bLineType[1];
                for (i = 0; i < aDrawPatterns.Length; i++)
                {
                    if (1 <= i)
                    {
                        if (bLineType[i - 1] != bLineType[i])
                        {
                            lineTypeChanged = true;
                        }
                        else
                        {
                            lineTypeChanged = false;
                        }
                    }
                    else
                    {
                        lineTypeChanged = false;
                    }

                    if (lineTypeChanged)
                    {
                        aDrawPointsList.Add(aSplittedPoints.ToArray());
                        aSplittedPoints.Clear();

                        aSplittedPoints.Add(aDrawPatterns[i - 1]);
                        aSplittedPoints.Add(aDrawPatterns[i]);
                    }
                    else
                    {
                        aSplittedPoints.Add(aDrawPatterns[i]);
                    }
                }
            }
            // Flushes the last run. With only the start point there are no runs at all.
            if (0 < aSplittedPoints.Count)
            {
                aDrawPointsList.Add(aSplittedPoints.ToArray());
            }

            Graphics g = pGraphics;

            // When the target is exactly the image size, it paints directly. The clear is skipped
            // when any offset is applied so a shared surface keeps its other content.
            if (mImage.Width == pWidth && mImage.Height == pHeight)
            {
                if (!pHasInternalOffset && !pHasExternalOffset)
                {
                    g.Clear(Color.Transparent);
                }
                drawOrgBlock(g, aDrawPatterns[0]);
                drawNeedles(g, aDrawPointsList, bLineType, bNeedle, bFirstSewindex, pDrawNeedle, bFirstSewindex);
            }
            else
            {
                // Otherwise it renders into a temporary bitmap and then draws that bitmap scaled
                // down to fit the control and centred. For a 100x80 control and a 200x100 bitmap,
                // the width decides the zoom of 0.5, giving 100x50 at (0,15).
                using (Bitmap bitmap = DxfBitmap.GetBitmap(pWidth, pHeight))
                {
                    using (Graphics tmp = Graphics.FromImage(bitmap))
                    {
                        tmp.Clear(Color.Transparent);
                        drawOrgBlock(g, aDrawPointsList[0][0]);
                        drawNeedles(tmp, aDrawPointsList, bLineType, bNeedle, bFirstSewindex, pDrawNeedle, bFirstSewindex);
                    }

                    float bBitmapW = bitmap.Width;
                    float bBitmapH = bitmap.Height;
                    float bPosY = (Height - bBitmapH) / 2;
                    float bPosX = (Width - bBitmapW) / 2;
                    float bZoomRate = 1.0f;

                    if (this.Width < bBitmapW || this.Height < bBitmapH)
                    {
                        if (bBitmapH < bBitmapW)
                        {
                            bZoomRate = this.Width / bBitmapW;
                        }
                        else
                        {
                            bZoomRate = this.Height / bBitmapH;
                        }

                        bBitmapW *= bZoomRate;
                        bBitmapH *= bZoomRate;
                        bPosY = (Height - bBitmapH) / 2;
                        bPosX = (Width - bBitmapW) / 2;
                    }

                    g.DrawImage(bitmap, bPosX, bPosY, bBitmapW, bBitmapH);
                }
            }

            // Frame drawn after the content so that it stays visible over the pattern.
            if (mIsBoxed)
            {
                g.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }

            if (mIsActive)
            {
                g.DrawRectangle(Pens.Red, new Rectangle(1, 1, this.Width - 2, this.Height - 2));
            }
        }

        /// <summary>
        /// j is the overall point index of a run's second point, so pIsSewingLine[j] is the type of
        /// that run's first segment. It advances by Length-1 because consecutive runs share one
        /// point; with two 3-point runs, j goes 1 then 3.
        /// </summary>
        private void drawNeedles(Graphics pGraphics, List<PointF[]> pLinePointsList, List<bool> pIsSewingLine, List<NeedlePoint> pNeedles, int pOffset, bool pDrawNeedle, int pNeedleOffset)
        {
            int j = 1;
            Pen aPen = new Pen(mNeedleColor);

            foreach (var aPoints in pLinePointsList)
            {
                // True runs are drawn solid and false runs with equal dashes and gaps of
                // NEEDLE_POINT pixels.
                if (pIsSewingLine[j])
                {
                    aPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                else
                {
                    aPen.DashPattern = new float[] { NEEDLE_POINT, NEEDLE_POINT };
                }
                pGraphics.DrawLines(aPen, aPoints);
                j += aPoints.Length - 1;
            }
            aPen.Dispose();

            // The lines are always drawn; the needle squares and the code marks are drawn only
            // when requested.
            if (!pDrawNeedle)
            {
                return;
            }

            SolidBrush aBrush = new SolidBrush(mNeedleColor);
            SolidBrush bSelectedBrush = new SolidBrush(SELECTED_NEEDLE);
            SolidBrush bUndecidedBrush = new SolidBrush(UNDECIDED_NEEDLE);
            SolidBrush bBackTackingBrush = new SolidBrush(BACKTACKING_NEEDLE);

            // Ordinary needles are painted first and tacking needles second, so tacking squares
            // end up on top where they overlap.
            for (int i = 0; i < pNeedles.Count; i++)
            {
                if (!pNeedles[i].IsTacking)
                {
                    pGraphics.FillRectangle(aBrush, pNeedles[i].Rect.Left, pNeedles[i].Rect.Top, pNeedles[i].Rect.Width, pNeedles[i].Rect.Height);
                }
            }

            for (int i = 0; i < pNeedles.Count; i++)
            {
                if (pNeedles[i].IsTacking)
                {
                    pGraphics.FillRectangle(bBackTackingBrush, pNeedles[i].Rect.Left, pNeedles[i].Rect.Top, pNeedles[i].Rect.Width, pNeedles[i].Rect.Height);
                }
            }

            aBrush.Dispose();
            bSelectedBrush.Dispose();
            bUndecidedBrush.Dispose();
            bBackTackingBrush.Dispose();

            // Code marks are placed on the needle squares just computed, so they must be drawn
            // after the squares have their final rectangles.
            drawCodes(pGraphics, pNeedles, pNeedleOffset);
        }

        /// <summary>
        /// Record i is marked at pNeedles[i - pNeedleOffset], the point where that record occurs
        /// before its own move. Lead-in records before the offset are exactly 3 or 27, which this
        /// switch skips, so the index never goes below zero.
        /// </summary>
        private void drawCodes(Graphics pGraphics, List<NeedlePoint> pNeedles, int pNeedleOffset)
        {
            if (mIsDispCode)
            {
                for (int i = 0; i < mBADataCount; i++)
                {
                    RectangleF aDrawingPoint;
                    switch (mGADatas[i].Control & 0x1F)
                    {
                        // Move codes and the codes 30 and 31 get no mark.
                        case 1://256
                        case 3://768
                        case 27://864
                            {
                                continue;
                            }
                        // Code 6 gets a filled circle centred on the needle square. A square at
                        // (37.5,27.5,5,5) gives the circle (35,25,10,10), since DSP2HP_POINT / 2
                        // is integer 5.
                        case 6://384
                            {
                                aDrawingPoint = new RectangleF(
                                    pNeedles[i - pNeedleOffset].Rect.X - DSP2HP_POINT / 2 + pNeedles[i - pNeedleOffset].Rect.Width / 2, 
                                    pNeedles[i - pNeedleOffset].Rect.Y - DSP2HP_POINT / 2 + pNeedles[i - pNeedleOffset].Rect.Height / 2, 
                                    DSP2HP_POINT, 
                                    DSP2HP_POINT);
                                pGraphics.FillEllipse(DSP2HP_COLOR, aDrawingPoint.Left, aDrawingPoint.Top, aDrawingPoint.Width, aDrawingPoint.Height);
                                break;
                            }
                        case 30://928    
                        case 31://960
                            {
                                continue;
                            }
                        // Every other code gets an outlined circle of the same size and centring
                        // as the code-6 circle.
                        default:
                            {
                                aDrawingPoint = new RectangleF(
                                    pNeedles[i - pNeedleOffset].Rect.X - DSPCODE_POINT / 2 + pNeedles[i - pNeedleOffset].Rect.Width / 2, 
                                    pNeedles[i - pNeedleOffset].Rect.Y - DSPCODE_POINT / 2 + pNeedles[i - pNeedleOffset].Rect.Height / 2, 
                                    DSPCODE_POINT, 
                                    DSPCODE_POINT);
                                Pen aPen = new Pen(DSPCODE_COLOR, 1);
                                pGraphics.DrawEllipse(aPen, aDrawingPoint.Left, aDrawingPoint.Top, aDrawingPoint.Width, aDrawingPoint.Height);
                                aPen.Dispose();
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// 原点マークを描画
        /// </summary>
        /// <param name="pOrgPoint">原点の位置</param>
        /// <param name="pGraphics">描画先</param>
        private void drawOrgBlock(Graphics pGraphics, PointF pOrgPoint)
        {
            // Draws a cross 20 pixels wide and high centred on the given point; the frame is added
            // when the block is boxed.
            Pen aPen = new Pen(ORIGIN_COLOR);
            pGraphics.DrawLine(aPen, pOrgPoint.X - 10, pOrgPoint.Y, pOrgPoint.X + 10, pOrgPoint.Y);
            pGraphics.DrawLine(aPen, pOrgPoint.X, pOrgPoint.Y - 10, pOrgPoint.X, pOrgPoint.Y + 10);
            aPen.Dispose();
            if (mIsBoxed)
            {
                pGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }
        }

        /// <summary>
        /// 各針位置の絶対座標と最大・最小・中心を算出
        /// </summary>
        private void updatePosition()
        {
            // The box starts at mStartPosition, so the start is always inside it even if every
            // move goes one way.
            mMax.X = mStartPosition.X;
            mMax.Y = mStartPosition.Y;
            mMin.X = mStartPosition.X;
            mMin.Y = mStartPosition.Y;

            PointF aCenterPoint = new PointF(mStartPosition.X, mStartPosition.Y);

            mAbsPoints[0] = new PointF(aCenterPoint.X, aCenterPoint.Y);

            // Walks the counted records, adding the moves of codes 1, 3 and 27 and storing each
            // running position. For start (0,0) and moves (10,0),(0,-4), the min is (0,-4), the
            // max (10,0) and the centre (5,-2).
            for (int i = 0; i < mBADataCount; i++)
            {
                byte bCommand = mGADatas[i].Control;

                switch (bCommand & 0x1F)
                {
                    case 1:
                    case 3:
                    case 27:
                        {
                            aCenterPoint.X += mGADatas[i].XPos;
                            aCenterPoint.Y += mGADatas[i].YPos;
                            break;
                        }

                    default://0,2,30,31
                        {
                            break;
                        }
                }
                mAbsPoints[i + 1] = new PointF(aCenterPoint.X, aCenterPoint.Y);

                if (aCenterPoint.X < mMin.X)
                {
                    mMin.X = aCenterPoint.X;
                }
                if (aCenterPoint.Y < mMin.Y)
                {
                    mMin.Y = aCenterPoint.Y;
                }
                if (mMax.X < aCenterPoint.X)
                {
                    mMax.X = aCenterPoint.X;
                }
                if (mMax.Y < aCenterPoint.Y)
                {
                    mMax.Y = aCenterPoint.Y;
                }
            }

            // mCenter is the midpoint of the box; drawPatternImage centres the pattern on it.
            mCenter = new PointF((mMin.X + ((mMax.X - mMin.X) / 2)), (mMin.Y + ((mMax.Y - mMin.Y) / 2)));
        }

        /// <summary>
        /// イメージに収まる拡大率を取得
        /// </summary>
        /// <param name="pWidth">パターンの幅</param>
        /// <param name="pHeight">パターンの高さ</param>
        /// <returns>拡大率</returns>
        private float getImageFitZoomRate(float pWidth, float pHeight)
        {
            // Returns the smaller of the height and width ratios so both dimensions fit the image.
            // A zero extent makes that ratio infinite in float division, so the other ratio wins.
            float bBitmapW = mImage.Width;
            float bBitmapH = mImage.Height;
            float bStretchMatch = bBitmapH / pHeight;
            float bShrinkMatch = bBitmapW / pWidth;
            float bZoomRate;
            if (bStretchMatch < bShrinkMatch)
            {
                bZoomRate = bStretchMatch;
            }
            else
            {
                bZoomRate = bShrinkMatch;
            }
            return bZoomRate;
        }

        /// <summary>
        /// パターンファイル名検査
        /// </summary>
        /// <param name="pFileName">パス/ファイル名</param>
        /// <param name="pdt">パターンタイプ</param>
        /// <param name="patternNo">パターンNO</param>
        /// <returns>0:正常/-1:異常</returns>
        private int checkPatternFileName(string pFileName, ref PatternDataType pdt, ref int patternNo)
        {
            // Outputs are reset first, so every failing path reports type None and returns -1.
            int bRetVal = 0;
            patternNo = 0;
            pdt = PatternDataType.None;

            // Strips the directory, then splits the bare name on dots; the number of parts selects
            // the format.
            string bFileName = pFileName.Remove(0, pFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            string[] AfterSplitStr = bFileName.Split('.');

            // Three parts with "ptg" as the last one, case-insensitive, and a middle number of 100
            // to 999 mean G data. "ABC.123.PTG" gives G data with number 123.
            if (3 == AfterSplitStr.Count())
            {
                if ("ptg" == AfterSplitStr[2].ToLower())
                {
                    // An unparsable number becomes -1, which falls outside every range and so
                    // yields None.
                    if (!Int32.TryParse(AfterSplitStr[1], out patternNo))
                    {
                        patternNo = -1;
                    }
                    if (100 <= patternNo && 999 >= patternNo)
                    {
                        pdt = PatternDataType.GData;
                    }
                    else
                    {
                        pdt = PatternDataType.None;
                    }
                }
                else
                {
                    pdt = PatternDataType.None;
                }
            }
            else if (2 == AfterSplitStr.Count())
            {
                if (!Int32.TryParse(AfterSplitStr[1], out patternNo))
                {
                    patternNo = -1;
                }

                if (400 <= patternNo && 499 >= patternNo)
                {
                    pdt = PatternDataType.BAData;
                }
                else if (600 <= patternNo && 799 >= patternNo)
                {
                    pdt = PatternDataType.EData;
                }
                else if (100 <= patternNo && 299 >= patternNo)
                {
                    pdt = PatternDataType.AData;
                }
                else
                {
                    pdt = PatternDataType.None;
                }
            }
            else
            {
                pdt = PatternDataType.None;
            }

            if (PatternDataType.None == pdt)
            {
                bRetVal = -1;
            }

            return bRetVal;
        }

        /// <summary>
        /// パターンデータ情報読込
        /// </summary>
        /// <param name="pFileName">ファイル名</param>
        /// <param name="pdt">パターンタイプ</param>
        /// <returns>0:正常/-1:異常</returns>
        private int readPatternData(string pFileName, PatternDataType pdt, int patternNo)
        {
            int bRetVal = 0;

            // Display fields are reset before reading, so a failed read leaves "-" placeholders
            // and an empty type label.
            mCDataType.Text = "";
            mPatDataType = pdt;
                            
            //updatetimeのセット
            mDate = System.IO.File.GetLastWriteTime(pFileName).ToString();

            //ポップアップ表示
            mGDataSize = "-";
            mADataSize = "-";
            mDataVer = "-";
            mThickness = "-";
            mTableNo = "-";
            mType = "";

            //ポップアップ表示
            int iRet = -1;

            // Each reader fills mGADatas through the ref argument and mGATaioDatas directly. A and
            // BA data share one reader, which gets the type to tell them apart.
            switch (pdt)
            {
                case PatternDataType.GData:
                    iRet = readGData(pFileName, ref mGADatas);
                    mType = "G";
                    break;

                case PatternDataType.EData:
                    iRet = readEData(pFileName, ref mGADatas);
                    mType = "E";
                    break;

                case PatternDataType.AData:
                    iRet = readBAData(pFileName, pdt, ref mGADatas);
                    mType = "A";
                    break;

                case PatternDataType.BAData:
                    iRet = readBAData(pFileName, pdt, ref mGADatas);
                    mType = "BA";
                    break;

                default:
                    break;
            }

            if (0 == iRet)
            {
                mCDataType.Text = mType;
            }

            // Titles and values are filled only when a reader succeeded; otherwise the block is
            // marked None.
            if (PatternDataType.None != pdt && 0 == iRet)
            {
                mCTitlePatternNo.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_PatternNo;
                mCTitleDataType.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_Type;
                mCTitleSewingNo.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_ActualStitches;
                mCTitleNote.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_Note;

                mCPatternNo.Text = mPatternNo = Convert.ToString(patternNo);

                // A and BA totals were already set by readBAData from the file size, so only G and
                // E data count records here.
                if (!("BA" == mType || "A" == mType))
                {
                    mCTotalStitch.Text = mTotalStitches = getTotalGACount(ref mGADatas).ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;
                }

                // bRetVal is reused for the stitch count; the method returns iRet.
                bRetVal = getNuiCount(ref mGADatas);
                mCSewingNo.Text = mActualStitches = Convert.ToString(bRetVal) + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;

                string bMemo = "";
                // The note is shown only when readNote reports 0.
                int iret = readNote(pFileName, ref bMemo);
                if (0 == iret)
                {
                    mCNote.Text = mNote = bMemo;
                }
            }
            else
            {
                iRet = -1;
                mPatDataType = PatternDataType.None;
            }

            return iRet;
        }



        /// <summary>
        /// Reads the header into mHeader and accepts the file only if its length equals the header
        /// plus the G block, 2 bytes per 6-byte GA record and the GA block. For a G size of 80 and
        /// a GA size of 60, that is HEADER_SIZE + 80 + 20 + 60.
        /// </summary>
        private int readGAData(string pFileName, ref GARDATIA.GAData[] gad)
        {
            Int32 iRet = 0;
            gad = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            Byte[] gDataBytes = new Byte[1];
            Byte[] taioDataBytes = new Byte[1];
            Byte[] gaDataBytes = new Byte[1];
            GARDATIA.stHead HeadBuf;
            System.IO.FileStream fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            try
            {
                HeadBuf = gHeadGet(fs);
                mHeader = HeadBuf;
                HeadBuf.ushGADataCount = (ushort)(HeadBuf.uinGADataSize / 6);

                int GDataSize = GARDATIA.Gardatia32.HEADER_SIZE + (HeadBuf.ushGSize + (int)(HeadBuf.uinGADataSize / 6) * 2 + (int)HeadBuf.uinGADataSize);
                if (fs.Length == GDataSize)
                {
                    gDataBytes    = new Byte[HeadBuf.ushGSize];
                    taioDataBytes = new Byte[2 * HeadBuf.ushGADataCount];
                    gaDataBytes   = new Byte[6 * HeadBuf.ushGADataCount];

                    Array.Clear(gDataBytes   , 0, gDataBytes.Length);
                    Array.Clear(taioDataBytes, 0, taioDataBytes.Length);
                    Array.Clear(gaDataBytes  , 0, gaDataBytes.Length);

                    fs.Seek(GARDATIA.Gardatia32.HEADER_SIZE, System.IO.SeekOrigin.Begin);
                    fs.Read(gDataBytes, 0, HeadBuf.ushGSize);
                    fs.Read(taioDataBytes, 0, HeadBuf.ushGADataCount * 2);
                    fs.Read(gaDataBytes, 0, HeadBuf.ushGADataCount * 6);
                }
                else
                {
                    // A length mismatch is reported as -1 through the catch. gaDataBytes then
                    // stays one byte long, so the decode loop below runs zero times.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }
            finally
            {
                fs.Close();
            }
            // Decodes 6-byte records: Control, Z, then X and Y. The two bytes of X and of Y are
            // reversed before BitConverter, so on a little-endian machine each is read big-endian.
            for (int i = 0; i < gaDataBytes.Length / 6; i++)
            {
                gad[i].Control = gaDataBytes[i * 6];
                gad[i].ZPos = gaDataBytes[i * 6 + 1];
                Byte[] ary = new Byte[2] { gaDataBytes[i * 6 + 3], gaDataBytes[i * 6 + 2] };
                gad[i].XPos = BitConverter.ToInt16(ary, 0);
                ary = new Byte[2] { gaDataBytes[i * 6 + 5], gaDataBytes[i * 6 + 4] };
                gad[i].YPos = BitConverter.ToInt16(ary, 0);
            }
            return iRet;
        }

        private int readGData(string pFileName, ref GARDATIA.GAData[] pGAData)
        {
            int iRet = 0;
            int dCount;
            GARDATIA.GAData[] gadat = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            short[] ushGATaioDatas = new short[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            GARDATIA.GData[] gdat = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];
            GARDATIA.InPos[] gInposi = new GARDATIA.InPos[GARDATIA.Gardatia32.MAX_INPOS_SIZE];
            GARDATIA.StrDll strDll;
            strDll = new GARDATIA.StrDll();
            Byte[] gDataBytes = new Byte[1];

            GARDATIA.stHead GDatHeadBuf;

            // Failure to open returns -1 at once; later failures set -1 and skip the remaining
            // steps.
            System.IO.FileStream fs = null;

            try
            {
                fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (Exception)
            {
                iRet = -1;
                return iRet;
            }

            if (fs.Length < GARDATIA.Gardatia32.HEADER_SIZE)
            {
                iRet = -1;
            }
            try
            {
                if (0 == iRet)
                {
                    GDatHeadBuf = gHeadGet(fs);
                    // Version, thickness and table number come from the header; the table number
                    // is shown one higher than stored.
                    mDataVer = System.Text.Encoding.ASCII.GetString(GDatHeadBuf.bytVersion);
                    mThickness = GDatHeadBuf.shtPfRevise.ToString();
                    mTableNo = (GDatHeadBuf.shtTableNo + 1).ToString();

                    // The same length rule as readGAData, with 2 bytes per 6-byte GA record plus
                    // the GA block. Only the G block after the header is read here.
                    int GDataSize = GARDATIA.Gardatia32.HEADER_SIZE + (GDatHeadBuf.ushGSize + (int)(GDatHeadBuf.uinGADataSize / 6) * 2 + (int)GDatHeadBuf.uinGADataSize);
                    if (fs.Length == GDataSize)
                    {
                        gDataBytes = new Byte[GDatHeadBuf.ushGSize];

                        Array.Clear(gDataBytes, 0, gDataBytes.Length);

                        fs.Seek(GARDATIA.Gardatia32.HEADER_SIZE, System.IO.SeekOrigin.Begin);
                        fs.Read(gDataBytes, 0, GDatHeadBuf.ushGSize);
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            catch (Exception) {iRet = -1;}
            finally { fs.Close();}

            try
            {
                if (0 == iRet)
                {
                    // The headerless G bytes are unpacked into 8-byte GData cells before the
                    // conversion call.
                    gBufToGdata(gDataBytes, ref gdat, GARDATIA.Gardatia32.MAX_GDATA_SIZE);

                    Byte[] VersionCHK;
                    // The first four characters of STR_DataVersion are passed as bytes to
                    // pdverchn.
                    VersionCHK = new Byte[] { (Byte)GARDATIA.Gardatia32.STR_DataVersion[0], 
                                              (Byte)GARDATIA.Gardatia32.STR_DataVersion[1], 
                                              (Byte)GARDATIA.Gardatia32.STR_DataVersion[2], 
                                              (Byte)GARDATIA.Gardatia32.STR_DataVersion[3] };

                    // pdverchn receives the GData cells and writes GA records, taio words and
                    // counts into the local arrays. A nonzero result is treated as failure.
                    short bret = TELRAVIO.GARDATIA.Gardatia32.pdverchn(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, VersionCHK);

                    if (bret != 0)
                    {
                        iRet = -1;
                    }
                    else
                    {
                        // Copies every slot, not just the used ones, so the target arrays must be
                        // at least MAX_GADATA_SIZE long.
                        for (int i = 0; i < gadat.Length; i++)
                        {
                            pGAData[i].Control = gadat[i].Control;
                            pGAData[i].ZPos = gadat[i].ZPos;
                            pGAData[i].XPos = gadat[i].XPos;
                            pGAData[i].YPos = gadat[i].YPos;
                            mGATaioDatas[i] = ushGATaioDatas[i];
                        }
                    }

                    if (0 == iRet)
                    {
                        // The sizes shown are B_DATA_CNT times 8 bytes for G data and TECADD times
                        // 6 bytes for GA data.
                        dCount = strDll.B_DATA_CNT * 8;
                        mGDataSize = dCount.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;
                        dCount = strDll.TECADD * 6;
                        mADataSize = dCount.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;
                    }
                    else
                    {
                        mGDataSize = "-";
                        mADataSize = "-";
                        mDataVer = "-";
                        mThickness = "-";
                        mTableNo = "-";
                    }
                }
            }catch(Exception){iRet = -1;}
            return iRet;
        }

        private int readEData(string pFileName, ref GARDATIA.GAData[] pGAData)
        {
            int iRet;
            Byte[] readText = new Byte[8];
            iRet = 0;
            Byte[] bBATempBuff = new Byte[200000 + GARDATIA.Gardatia32.HEADER_SIZE];
            GARDATIA.GAData[] gadat = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            short[] ushGATaioDatas = new short[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            GARDATIA.GData[] gdat = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];
            GARDATIA.InPos[] gInposi = new GARDATIA.InPos[GARDATIA.Gardatia32.MAX_INPOS_SIZE];
            GARDATIA.StrDll strDll;
            strDll = new GARDATIA.StrDll();
            byte[] HeadBuf = new byte[GARDATIA.Gardatia32.HEADER_SIZE];
            long pdwReadSize = 0;
            
            System.IO.FileStream fs = null;
            
            try
            {
                fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            }
            catch (Exception)
            {
                iRet = -1;
                return iRet;
            }
            // A file shorter than a header is rejected before the header is parsed.
            if (fs.Length < GARDATIA.Gardatia32.HEADER_SIZE)
            {
                iRet = -1;
            }

            if (0 == iRet)
            {
                stEDataHead EDataHeaderBuff = eDataHeadGet(fs);
                mTableNo = (EDataHeaderBuff.shtTableNo + 1).ToString();

                // E data is accepted only if its length equals the header plus the B block, 2
                // bytes per 4-byte A record and the A block. The whole file is then read into
                // readText.
                int EDataSize = GARDATIA.Gardatia32.HEADER_SIZE + (EDataHeaderBuff.ushBSize + (int)(EDataHeaderBuff.uinADataSize / 4) * 2 + (int)EDataHeaderBuff.uinADataSize);
                if (fs.Length == EDataSize)
                {
                    try
                    {
                        Array.Resize(ref readText, 8);
                        iRet = ReadBinaryFile(pFileName, ref readText);
                    }
                    catch (Exception)
                    {
                        iRet = -1;
                    }
                }
                else
                {
                    iRet = -1;
                }
            }
            fs.Close();

            try
            {
                if (0 == iRet)
                {
                    Byte[] eaVer;
                    // Bytes 60 to 63 of the file are shown as the data version text.
                    eaVer = new Byte[] { readText[60]
                                       , readText[61]
                                       , readText[62]
                                       , readText[63] };
                    mDataVer = System.Text.Encoding.ASCII.GetString(eaVer);

                    // The file goes into a fixed buffer of 200000 bytes plus a header.
                    // pd_bb2gg_byte converts it in place and reports the produced length in
                    // pdwReadSize.
                    readText.CopyTo(bBATempBuff, 0);
                    iRet = TELRAVIO.GARDATIA.Gardatia32.pd_bb2gg_byte(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, ref HeadBuf[0], ref bBATempBuff[0], ref pdwReadSize);
                    if (0 == iRet)
                    {
                        Array.Resize(ref readText, (int)pdwReadSize);
                        Array.Resize(ref bBATempBuff, (int)pdwReadSize);

                        bBATempBuff.CopyTo(readText, 0);

                        // Trims the buffer to the header plus the G size held big-endian in bytes
                        // 4 and 5.
                        Array.Resize(ref readText, GARDATIA.Gardatia32.HEADER_SIZE + ((readText[4] << 8) + readText[5]));

                        if (null == readText)
                        {
                            iRet = -1;
                        }
                        else
                        {
                            try
                            {
                                // Removes the cell types that later steps do not accept and
                                // rewrites the size in bytes 4 and 5 before parsing.
                                readText = DeleteNonsupportedCode(readText);

                                BufToGdata(readText, ref gdat, GARDATIA.Gardatia32.MAX_GDATA_SIZE);

                                Byte[] VersionCHK;
                                VersionCHK = new Byte[] { (Byte)GARDATIA.Gardatia32.STR_DataVersion[0], 
                                                          (Byte)GARDATIA.Gardatia32.STR_DataVersion[1], 
                                                          (Byte)GARDATIA.Gardatia32.STR_DataVersion[2], 
                                                          (Byte)GARDATIA.Gardatia32.STR_DataVersion[3] };

                                short bret = TELRAVIO.GARDATIA.Gardatia32.pdverchn(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, VersionCHK);

                                if (bret != 0)
                                {
                                    iRet = -1;
                                }
                                else
                                {
                                    for (int i = 0; i < gadat.Length; i++)
                                    {
                                        pGAData[i].Control = gadat[i].Control;
                                        pGAData[i].ZPos = gadat[i].ZPos;
                                        pGAData[i].XPos = gadat[i].XPos;
                                        pGAData[i].YPos = gadat[i].YPos;
                                        mGATaioDatas[i] = ushGATaioDatas[i];
                                    }

                                    int DataSize;
                                    DataSize = strDll.B_DATA_CNT * 8;
                                    mGDataSize = DataSize.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;
                                    // For E data, the A size is counted at 4 bytes per record
                                    // instead of 6.
                                    DataSize = strDll.TECADD * 4;
                                    mADataSize = DataSize.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;
                                }
                            }
                            catch (Exception)
                            {
                                iRet = -1;
                            }
                        }
                    }
                    else
                    {
                        iRet = -1;
                    }
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }
            return iRet;
        }

        /// <summary>
        /// Reads the whole A or BA file, checks that it consists of whole 4-byte records, then
        /// converts it through pgx_aa_ba2gg. After that it follows the same trim, clean, parse and
        /// pdverchn steps as readEData.
        /// </summary>
        private int readBAData(string pFileName, PatternDataType pType, ref GARDATIA.GAData[] pGAData)
        {
            Byte[] readText = new Byte[8];
            int iRet = 0;
            Byte[] bBATempBuff = new Byte[200000 + GARDATIA.Gardatia32.HEADER_SIZE];
            GARDATIA.GAData[] gadat = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            short[] ushGATaioDatas = new short[GARDATIA.Gardatia32.MAX_GADATA_SIZE];
            GARDATIA.GData[] gdat = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];
            GARDATIA.InPos[] gInposi = new GARDATIA.InPos[GARDATIA.Gardatia32.MAX_INPOS_SIZE];
            GARDATIA.StrDll strDll;
            strDll = new GARDATIA.StrDll();
            long pdwReadSize = 0;
            short dat_syu = GARDATIA.Gardatia32.INT_DF_BA_DATA;
            try
            {
                Array.Resize(ref readText, 8);
                iRet = ReadBinaryFile(pFileName, ref readText);
            }
            catch (Exception)
            {
                iRet = -1;
            }

            // An empty file passes both checks and goes on to the conversion call.
            int readCount = readText.Count();
            if (0 != readCount % 4)
            {
                iRet = -1;
            }
            else
            {
                for (int ds = 0; ds < readCount / 4; ds++ )
                {
                    // Each record's first byte must have nonzero low five bits; the upper limit of
                    // 31 can never be exceeded after the mask. A first byte of 0x20 is rejected.
                    if ((0x1F & readText[ds * 4]) < 1 || 0x1F < (0x1F & readText[ds * 4]))
                    {
                        iRet = -1;
                        break;
                    }
                }
            }

            try
            {
                if (0 == iRet)
                {
                    readText.CopyTo(bBATempBuff, 0);
                    // TECADD is set to the record count before the call so the converter knows how
                    // many 4-byte records the buffer holds.
                    strDll.TECADD = (short)(readCount / 4);

                    // A and BA data differ only in the data kind passed to the converter.
                    if (PatternDataType.AData == pType)
                    {
                        dat_syu = GARDATIA.Gardatia32.INT_DF_A_DATA;
                    }
                    else
                    {
                        dat_syu = GARDATIA.Gardatia32.INT_DF_BA_DATA;
                    }

                    iRet = TELRAVIO.GARDATIA.Gardatia32.pgx_aa_ba2gg(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, ref bBATempBuff[0], dat_syu, ref pdwReadSize);

                    if (0 == iRet)
                    {
                        Array.Resize(ref bBATempBuff, (int)pdwReadSize);
                        Array.Resize(ref readText, (int)pdwReadSize);

                        bBATempBuff.CopyTo(readText, 0);

                        // Same trimming as readEData, to the header plus the big-endian G size in
                        // bytes 4 and 5.
                        Array.Resize(ref readText, GARDATIA.Gardatia32.HEADER_SIZE + ((readText[4] << 8) + readText[5]));

                        if (null == readText)
                        {
                            iRet = -1;
                        }
                        else
                        {
                            readText = DeleteNonsupportedCode(readText);

                            BufToGdata(readText, ref gdat, GARDATIA.Gardatia32.MAX_GDATA_SIZE);

                            Byte[] VersionCHK;
                            VersionCHK = new Byte[] { (Byte)GARDATIA.Gardatia32.STR_DataVersion[0], 
                                                      (Byte)GARDATIA.Gardatia32.STR_DataVersion[1], 
                                                      (Byte)GARDATIA.Gardatia32.STR_DataVersion[2], 
                                                      (Byte)GARDATIA.Gardatia32.STR_DataVersion[3] };

                            short bret = TELRAVIO.GARDATIA.Gardatia32.pdverchn(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, VersionCHK);

                            if (bret != 0)
                            {
                                iRet = -1;
                            }
                            else
                            {
                                for (int i = 0; i < gadat.Length; i++)
                                {
                                    pGAData[i].Control = gadat[i].Control;
                                    pGAData[i].ZPos = gadat[i].ZPos;
                                    pGAData[i].XPos = gadat[i].XPos;
                                    pGAData[i].YPos = gadat[i].YPos;
                                    mGATaioDatas[i] = ushGATaioDatas[i];
                                }
                                // The sizes come from the raw file: the byte length is the A size
                                // and a quarter of it the stitch total, so a 1200-byte file shows
                                // 300 stitches.
                                System.IO.FileInfo bFile = new System.IO.FileInfo(pFileName);
                                int bStitch = (int)(bFile.Length);

                                mADataSize = bStitch.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;

                                bStitch = bStitch / 4;
                                mCTotalStitch.Text = mTotalStitches = bStitch.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;
                            }
                        }
                    }
                    else
                    {
                        iRet = -1;
                    }
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }
            return iRet;
        }
        ///------------------------------
        /// <summary>
        /// バイナリファイル読込
        /// </summary>
        /// <param name="pFileName">ファイル名</param>
        /// <param name="pBuffer">読込バッファ</param>
        /// <returns>0:正常/-1000:ファイルなし</returns>
        public int ReadBinaryFile(string pFileName, ref Byte[] pBuffer)
        {
            // Returns -1000 when the file does not exist. Otherwise it resizes the buffer to the
            // file length and fills it with one Read call.
            int iRet = -1;

            if (System.IO.File.Exists(pFileName))
            {
                System.IO.FileStream fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                Array.Resize(ref pBuffer, (int)(fs.Length));
                fs.Read(pBuffer, 0, (int)fs.Length);
                iRet = 0;
                fs.Close();
            }
            else
            {
                iRet = -1000;
            }

            return iRet;
        }
        /// <summary>
        /// ヘッダの無いGデータをGData配列に変換
        /// </summary>
        /// <param name="pBuf">変換元バッファ</param>
        /// <param name="pGdat">変換先のGData配列</param>
        /// <param name="pLength">配列の長さ</param>
        public void gBufToGdata(Byte[] pBuf, ref GARDATIA.GData[] pGdat, int pLength)
        {
            // Converts 8-byte cells into GData. Bytes after the last whole cell are ignored, and
            // pGdat is replaced by a new array of pLength entries.
            int ss = pBuf.Length / 8;
            pGdat = new GARDATIA.GData[1];
            Array.Resize(ref pGdat, pLength);

            for (int i = 0, j = 0; i < ss; i++)
            {
                pGdat[i].Command0 = pBuf[j++];
                pGdat[i].Command1 = pBuf[j++];
                // Cells starting 01 20 store bytes 2 and 3 reversed and bytes 4 to 7 in order.
                if (0x01 == pGdat[i].Command0 && 0x20 == pGdat[i].Command1)
                {
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                    pGdat[i].Command7 = pBuf[j++];
                }
                else
                if (0x01 == pGdat[i].Command0 && (0x1C == pGdat[i].Command1 || 0x19 == pGdat[i].Command1))
                {
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];

                    pGdat[i].Command7 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                }
                else
                {
                    // All other cells keep bytes 2 and 3 in order and reverse both the 4/5 pair
                    // and the 6/7 pair.
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];

                    pGdat[i].Command7 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                }
            }
        }

        /// <summary>
        /// ヘッダ付きGデータをGData配列に変換
        /// </summary>
        /// <param name="pBuf">変換元バッファ</param>
        /// <param name="pGdat">変換先のGData配列</param>
        /// <param name="pLength">配列の長さ</param>
        public void BufToGdata(Byte[] pBuf, ref GARDATIA.GData[] pGdat, int pLength)
        {
            // Same cell mapping as gBufToGdata, but parsing starts after the HEADER_SIZE header
            // bytes.
            int ss = (pBuf.Length - GARDATIA.Gardatia32.HEADER_SIZE) / 8;
            pGdat = new GARDATIA.GData[1];
            Array.Resize(ref pGdat, pLength);

            for (int i = 0, j = GARDATIA.Gardatia32.HEADER_SIZE; i < ss; i++)
            {
                pGdat[i].Command0 = pBuf[j++];
                pGdat[i].Command1 = pBuf[j++];
                if (0x01 == pGdat[i].Command0 && 0x20 == pGdat[i].Command1)
                {
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                    pGdat[i].Command7 = pBuf[j++];
                }
                else if (0x01 == pGdat[i].Command0 && (0x1C == pGdat[i].Command1 || 0x19 == pGdat[i].Command1))
                {
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];
                    pGdat[i].Command7 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                }
                else
                {
                    pGdat[i].Command2 = pBuf[j++];
                    pGdat[i].Command3 = pBuf[j++];
                    pGdat[i].Command5 = pBuf[j++];
                    pGdat[i].Command4 = pBuf[j++];
                    pGdat[i].Command7 = pBuf[j++];
                    pGdat[i].Command6 = pBuf[j++];
                }
            }
        }
        public Byte[] DeleteNonsupportedCode(Byte[] pGDataBuffer)
        {
            List<Byte> gHeadListData = pGDataBuffer.ToList();
            Byte[] gHeadArrayData;
            // The cell count is the big-endian G size in bytes 4 and 5 divided by 8. A size of
            // 0x0040 gives 8 cells.
            int cellCnt = ((pGDataBuffer[4] << 8) + pGDataBuffer[5]) / 8;
            Byte nuicmd1;
            Byte nuicmd2;

            for (int i = 0; i < cellCnt; i++)
            {
                int index = GARDATIA.Gardatia32.HEADER_SIZE + (i * 8);
                nuicmd1 = gHeadListData[index];
                nuicmd2 = gHeadListData[index + 1];
                // Cells 01 08 and 01 18 are removed. Decrementing i re-examines the cell that
                // slides into the slot, and decrementing cellCnt keeps the loop inside the
                // shrinking data.
                if (0x01 == nuicmd1)
                {
                    switch (nuicmd2)
                    {
                        case 0x08:
                            {
                                gHeadListData.RemoveRange(index, 8);
                                cellCnt -= 1;
                                i -= 1;
                            }
                            break;
                        case 0x18:
                            {
                                gHeadListData.RemoveRange(index, 8);
                                cellCnt -= 1;
                                i -= 1;
                            }
                            break;
                        // A 01 1E cell is removed, unless it is the last cell; then it becomes a
                        // 01 1F cell with six zero bytes.
                        case 0x1E:
                            {
                                if (cellCnt - 1 == i)
                                {
                                    gHeadListData[index] = 0x01;
                                    gHeadListData[index + 1] = 0x1F;
                                    gHeadListData[index + 2] = 0x00;
                                    gHeadListData[index + 3] = 0x00;
                                    gHeadListData[index + 4] = 0x00;
                                    gHeadListData[index + 5] = 0x00;
                                    gHeadListData[index + 6] = 0x00;
                                    gHeadListData[index + 7] = 0x00;
                                }
                                else
                                {
                                    gHeadListData.RemoveRange(index, 8);
                                    cellCnt -= 1;
                                    i -= 1;
                                }

                            }
                            break;

                    }
                }
            }
            // Writes the new size back big-endian. Removing two of 8 cells gives 48, stored as 00
            // 30.
            gHeadArrayData = gHeadListData.ToArray();
            cellCnt *= 8;
            gHeadArrayData[4] = (Byte)(cellCnt >> 8 & 0xFF);
            gHeadArrayData[5] = (Byte)(cellCnt & 0xFF);
            return gHeadArrayData;
        }
        /// <summary>
        /// Reads header fields in a fixed order from the stream's current position; multi-byte
        /// values pass through ByteOrder. The order must match the file layout, because each field
        /// starts where the previous one ended.
        /// </summary>
        private GARDATIA.stHead gHeadGet(System.IO.FileStream fs)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
            GARDATIA.stHead pHead;
            pHead = new GARDATIA.stHead();
            pHead.bytPatNo = new Byte[4];
            pHead.bytVersion = new Byte[4];
            pHead.bytFileName = new Byte[8];

            pHead.bytPatNo = br.ReadBytes(pHead.bytPatNo.Length);
            pHead.ushGSize = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            pHead.sbyFlag1 = br.ReadSByte();
            pHead.sbyDataStatus = br.ReadSByte();
            pHead.uinGADataSize = ByteOrder.LittleToBigUInt(br.ReadBytes(4));
            pHead.none1 = br.ReadSByte();
            pHead.yobi4 = br.ReadSByte();
            pHead.none2 = br.ReadSByte();
            pHead.yobi3 = br.ReadSByte();
            pHead.intDownCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            pHead.intUpCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            pHead.intNowDownCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            pHead.intNowUpCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            pHead.bytFileName = br.ReadBytes(pHead.bytFileName.Length);
            pHead.ush2hpPoint = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            pHead.shtTableNo = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.ushGADataCount = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            pHead.ushGASewCount = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            pHead.ushGAMaxPitch = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            pHead.shtPfRevise = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.shtXPlusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.shtXMinusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.shtYPlusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.shtYMinusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            pHead.bytVersion = br.ReadBytes(pHead.bytVersion.Length);
            return pHead;
        }

        /// <summary>
        /// Reads the E data header in file order from the current position; multi-byte values pass
        /// through EDataByteOrder. The version bytes are the last field read.
        /// </summary>
        private stEDataHead eDataHeadGet(System.IO.FileStream fs)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs);

            stEDataHead pHead;
            pHead = new stEDataHead();

            pHead.bytVersion = new Byte[4];
            pHead.bytFileName = new Byte[8];
            pHead.ushPatNo = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki2 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushBSize = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.sbyFlag1 = br.ReadSByte();
            pHead.none7 = br.ReadSByte();
            pHead.uinADataSize = EDataByteOrder.BigToBigUInt(br.ReadBytes(4));
            pHead.ushGentenX = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushGentenY = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushDownCount = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki18 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushUPCount = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki22 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushRateX = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki26 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushRateY = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki30 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.bytFileName = br.ReadBytes(pHead.bytFileName.Length);
            pHead.ushAki40 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki42 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki44 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.shtTableNo = EDataByteOrder.BigToBigSht(br.ReadBytes(2));
            pHead.ushAki48 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.shtPocket = EDataByteOrder.BigToBigSht(br.ReadBytes(2));
            pHead.ushAki52 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki54 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki56 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.ushAki58 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            pHead.bytVersion = br.ReadBytes(pHead.bytVersion.Length);
            return pHead;
        }
        /// <summary>
        /// ファイル名とパターン情報の表示を初期化
        /// </summary>
        private void updateText()
        {
            //タイトル表示
            string bFileName = mFilePathName.Remove(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            // Shows the bare file name and sizes the label to the measured text width at MARGIN
            // height.
            mCSafeFileName.Text = mFullFileName = bFileName;
            Size aSafeStringSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            mCSafeFileName.Size = new Size(aSafeStringSize.Width, PatternBlock.MARGIN);
            mCSafeFileName.Location = new Point(5, 5);

            // The total stitch text comes from mHeader at this point. It is a placeholder until
            // readPatternData or readBAData overwrites it.
            string bTotalStitches = Convert.ToInt16(mHeader.ushGADataCount).ToString();
            mCTotalStitch.Text = bTotalStitches + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;
            aSafeStringSize = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(aSafeStringSize.Width, PatternBlock.MARGIN);
            mCTotalStitch.Location = new Point(this.Width - 5 - mCTotalStitch.Width, 5);

            mCPatternNo.Text = "";
            mCTitleFileName.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_PatternName;

            // The pattern name is the part before the first dot, so "ABC.450" shows "ABC". A name
            // with no dot shows empty.
            int index = bFileName.IndexOf('.');
            if (0 <= index)
            {
                mPatternName = bFileName.Remove(index);
            }
            else
            {
                mPatternName = "";
            }
            mCFileName.Text = mPatternName;

            mCDataType.Text = "";
            mCSewingNo.Text = "";
            mCNote.Text = "";
        }

        /// <summary>
        /// コントロール・レイアウトを再構築
        /// </summary>
        private void relayoutControl()
        {
            // Stacks labels in 18-pixel rows with 1-pixel gaps. The draw area is the block width
            // minus 10 with a 4:3 aspect. For a width of 200, it is 190x142 at (5,20).
            int aSubLabelPadding = 18;
            int aSubLabelMargin = 1;

            Size aSafeStringSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            mCSafeFileName.Size = new Size(aSafeStringSize.Width, aSubLabelPadding);
            mCSafeFileName.Location = new Point(5, aSubLabelMargin);


            aSafeStringSize = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(aSafeStringSize.Width, aSubLabelPadding);
            mCTotalStitch.Location = new Point(this.Width - 5 - mCTotalStitch.Width, aSubLabelMargin);


            mClickMenu.Size = new Size(80, PatternBlock.MARGIN);
            mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + aSubLabelMargin + 2);

            mDrawArea.Size = new Size(this.Width - 10, ((this.Width - 10) * 3 / 4));
            mDrawArea.Location = new Point(5, mCSafeFileName.Location.Y + mCSafeFileName.Height + aSubLabelMargin);



            int pSubLabelMargn = 10;
            // Titles take the left column and values the right. At width 200, titles are 100 wide
            // at x 5, and values 80 wide at x 105.
            int pSubLabelWidth = this.Width / 2 - 10 + pSubLabelMargn;
            int pSubLabelValueWidth = this.Width / 2 - 10 - pSubLabelMargn;
            mCTitlePatternNo.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitlePatternNo.Location = new Point(5, mDrawArea.Location.Y + mDrawArea.Height + aSubLabelMargin);
            mCTitleFileName.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitleFileName.Location = new Point(5, mCTitlePatternNo.Location.Y + mCTitlePatternNo.Height + aSubLabelMargin);
            mCTitleDataType.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitleDataType.Location = new Point(5, mCTitleFileName.Location.Y + mCTitleFileName.Height + aSubLabelMargin);

            mCTitleSewingNo.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitleSewingNo.Location = new Point(5, mCTitleDataType.Location.Y + mCTitleDataType.Height + aSubLabelMargin);
            
            mCTitleNote.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitleNote.Location = new Point(5, mCTitleSewingNo.Location.Y + mCTitleSewingNo.Height + aSubLabelMargin);


            mCPatternNo.Size = new Size(pSubLabelValueWidth, aSubLabelPadding);
            mCPatternNo.Location = new Point(this.Width / 2 + 5, mDrawArea.Location.Y + mDrawArea.Height + aSubLabelMargin);
            mCFileName.Size = new Size(pSubLabelValueWidth, aSubLabelPadding);
            mCFileName.Location = new Point(this.Width / 2 + 5, mCPatternNo.Location.Y + mCPatternNo.Height + aSubLabelMargin);
            mCDataType.Size = new Size(pSubLabelValueWidth, aSubLabelPadding);
            mCDataType.Location = new Point(this.Width / 2 + 5, mCFileName.Location.Y + mCFileName.Height + aSubLabelMargin);

            mCSewingNo.Size = new Size(pSubLabelValueWidth, aSubLabelPadding);
            mCSewingNo.Location = new Point(this.Width / 2 + 5, mCDataType.Location.Y + mCDataType.Height + aSubLabelMargin);
            
            // The note value spans the block width minus MARGIN and is two rows tall, below its
            // title.
            mCNote.Size = new Size(this.Width - PatternBlock.MARGIN, aSubLabelPadding + aSubLabelPadding);
            mCNote.Location = new Point(15, mCTitleNote.Location.Y + mCTitleNote.Height + aSubLabelMargin);
        }

        /// <summary>
        /// Scans mGADatas and returns the index of the first 30 or 31 code plus one, or the index
        /// of the first 0 code. Controls 1,1,3,31 give 4 and Controls 1,0 give 1; with neither, it
        /// returns the array length.
        /// </summary>
        private int getTotalGACount(ref GARDATIA.GAData[] gad)
        {
            int i;
            for (i = 0; i < gad.Length; i++)
            {
                int nui = 0x1F & mGADatas[i].Control;
                if (0x1F==nui||0x1E==nui)
                {
                    i++;
                    break;
                }
                else if(0 == nui)
                {
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Counts every record with low five bits equal to 1 across the whole array, not only up to
        /// the terminator.
        /// </summary>
        private int getNuiCount(ref GARDATIA.GAData[] gad)
        {
            int bStitchValue = 0;

            for (int i = 0; i < gad.Length; i++)
            {
                int nui = 0x1F & mGADatas[i].Control;
                if (1 == nui)//NUI
                {
                    bStitchValue++;
                }
            }

            return bStitchValue;
        }

        /// <summary>
        /// 右クリックメニュー作成
        /// </summary>
        /// <returns>右クリックメニュー</returns>
        private ContextMenuStrip makeSelectMenu()
        {
            // Offers the same five actions as the hidden toolbar, each with the same handler. Each
            // icon's top-left pixel colour is made transparent.
            ContextMenuStrip selectMenu = new ContextMenuStrip();
            Bitmap bitmap = null;

            bitmap = TELRAVIO.Properties.Resources.b16_Rem;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Note, bitmap, new EventHandler(mInputNote_Click));

            bitmap = TELRAVIO.Properties.Resources.b16_Edit;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Edit, bitmap, new EventHandler(mClickMenuEditPattern_Click));

            bitmap = TELRAVIO.Properties.Resources.b16_DELETE;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Delete, bitmap, new EventHandler(mClickMenuDelete_Click));

            bitmap = TELRAVIO.Properties.Resources.b16_RENAME;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Rename, bitmap, new EventHandler(mClickMenuRename_Click));

            bitmap = TELRAVIO.Properties.Resources.b16_Details2;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Detailed, bitmap, new EventHandler(mPatternInfo_Click));

            return selectMenu;
        }
        #endregion
        #region 列挙型
        /// <summary>
        /// None marks both an unsupported file name and a failed read; checkPatternFileName and
        /// readPatternData set it.
        /// </summary>
        public enum PatternDataType : int
        {
            AData,
            BAData,
            EData,
            GData,
            None
        }
        #endregion
    }
}
