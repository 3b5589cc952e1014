using System;
using System.Collections.Generic;
using System.Drawing;
using TELRAVIO;
using System.Windows.Forms;
using System.Linq;

namespace TELRAVIO.Data.Pattern
{
    /// <summary>
    /// ƒpƒ^[ƒ“ƒuƒƒbƒNƒNƒ‰ƒX
    /// </summary>
    public class PatternBlock : Thumbnail, Drawing
    {
        #region ’è”
        public const int BLOCK_WIDTH = 70;
        public const int BLOCK_HEIGHT = 70;
        public const int NEEDLE_POINT = 5;
        public const int DSP2HP_POINT = 10;
        public const int DSPCODE_POINT = 10;
        public const int MARGIN = 20;
        #endregion

        #region •Ï”
        public Brush DSP2HP_COLOR = Brushes.Magenta;
        public Brush DSPCODE_COLOR = Brushes.Magenta;
        private Color NORMAL_NEEDLE = Color.White;
        private Color SELECTED_NEEDLE = Color.Yellow;
        private Color UNDECIDED_NEEDLE = Color.Red;
        private Color BACKTACKING_NEEDLE = Color.SkyBlue;
        private Color ORIGIN_COLOR = Color.Red;
        private Label mCTitlePatternNo;
        
        private Label mCTitleFileName;
        private Label mCTitleDataType;
        private Label mCTitleSewingNo;

        private Label mCTotalStitch;

        private Label mCPatternNo;
        private Label mCFileName;
        private Label mCDataType;
        private Label mCSewingNo;
        private Bitmap mImage;
        private GARDATIA.stHead mHeader;
        private GARDATIA.GData[] mGDatas;
        private short[] mGATaioDatas;
        private GARDATIA.GAData[] mGADatas;
        private PointF[] mAbsPoints;
        private PointF mCenter;
        private PointF mStartPosition;
        private PointF[] mNeedles;
        private PointF mMin;
        private PointF mMax;
        private float mZoomRate;
        public bool mIsFirstBlock;
        private bool mIsDispCode;
        private Int16 mBADataCount;
        private Color mNeedleColor;
        private bool mIsActive;
        private bool mIsBoxed;
        private PatternDataType mPatDataType;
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

        #region ŒöŠJŒ^
        /// <summary>
        /// ƒpƒ^[ƒ“ƒCƒ[ƒWæ“¾
        /// </summary>
        public Bitmap Image { get { return mImage; } }
        /// <summary>
        /// ÅÊ’uæ“¾E’è
        /// </summary>
        public PointF Min { get { return mMin; } set { mMin = value; } }
        /// <summary>
        /// ÅÀ’uæ“¾E’è
        /// </summary>
        public PointF Max { get { return mMax; } set { mMax = value; } }
        /// <summary>
        /// ƒpƒ^[ƒ“ŽíŽæ“¾
        /// </summary>
        public PatternDataType PatDataType { get { return mPatDataType; } }
        #endregion

        #region ƒpƒ^[ƒ“îˆ•\Ž¦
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
        /// fƒtƒHƒ‹ƒgƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        public PatternBlock()
        {
            initializeComponent();
            mBADataCount = (short)mHeader.ushGASewCount;
        }

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        /// <param name="pID">ƒ{ƒ^ƒ“±ÌÞ²Ý¯ÄŽ¯Ê∫ÞÝ∏ÞÃßÝ≤(ØÃßÝ≤∞Ù¼®›Ã)</param>
        /// <param name="pFileName">ƒpƒX±ÌßÙ∏ÞÏ</param>
        /// <param name="pWidth">‰º∫ÞÉå¯Ñ</param>
        /// <param name="pHeight">‰º∫ÞÉçÇ≥</param>
        public PatternBlock(int pID, string pFileName, int pWidth, int pHeight)
        {
            int bRet;
            PatternDataType bPatDataType = PatternDataType.None;
            int bSafePatternNo = 0;

            bRet = checkPatternFileName(pFileName, ref bPatDataType, ref bSafePatternNo);
            mPatDataType = bPatDataType;

            if (0 == bRet)
            {
                //‰º∫ÞÉpƒX
                mFilePathName = pFileName;

                //±≤À≤Ω≤Â¨∞ÃßŒÆ
                Size = new Size(pWidth, pHeight);

                //¨∞ÃßŒÆª≤∏Ý
                this.Click += new EventHandler(click);

                //±≤À≤Ω≤Ã◊ÿÇÕÖÑ
                this.initializeComponent();

                //÷∏≥ÂµÃÿ∂Ø
                //ƒ^ƒCƒgƒ‹•»
                updateText();

                //ƒAƒŒ®Ý∏≈ï¬Ã©Ä∞ÃÁ≤À®›Ã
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

                //±›∞ƒÞÇ≤«›ÃÞÝ≤«À›ÄØ
                bRet = readPatternData(pFileName, bPatDataType, bSafePatternNo);
                if (0 == bRet)
                {
                    //…€∞ƒÞ¨ÿØ∞¿®›Ã”ÇÃ◊•“›Ñ∏≈
                    for (int i = 0; i < mGADatas.Length; i++)
                    {
                        if (31 == mGADatas[i].Control)
                        {
                            mBADataCount = (short)(i + 1);
                            break;
                        }
                    }
                    //ÃßœÆÃ≥µÃÿ∂Ø
                    updatePosition();

                    this.SetStyle(
                        ControlStyles.UserPaint |
                        ControlStyles.SupportsTransparentBackColor |
                        ControlStyles.ResizeRedraw, true);
                    this.DoubleBuffered = true;
                }
            }
        }

        /// <summary>
        /// ƒpƒ^[ƒ“ƒCƒ[ƒW•`‰æ
        /// </summary>
        /// <param name="pWidth">‰º∫ÞÉå¯Ñ</param>
        /// <param name="pHeight">‰º∫ÞÉçÇ≥</param>
        public void DrawPatternImage(float pWidth, float pHeight)
        {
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

            aZoomRate = getImageFitZoomRate(pWidth, pHeight) * 0.9f;

            //ª◊Ô”∏≈ÅìÇ÷ÇÃÃ®◊µŸ ÌÆ(Ãﬂ◊Ø)
            using (Graphics aGraphics = Graphics.FromImage(mImage))
            {
                //•`‰æ
                drawPatternImage(
                    mImage.Width,
                    mImage.Height,
                    aZoomRate,
                    true,
                    aGraphics,
                    false,
                    false,
                    new PointF()//•`‰æ…≥“›Ãﬁ€òç¿≤ˆ—¿≥ÿ¿›
                    );
            }

            mDrawArea.BackColor = Color.Black;//Background‚ø≥∏ý±ƒ“›ÃﬁÌæ¡«
            mDrawArea.Image = mImage; 
        }

        /// <summary>
        /// ƒKƒŒƒf[ƒ^•ÏX’Ê’m
        /// </summary>
        public void GDataChanged()
        {
            relayoutControl();
            if (null != mImage)
            {
                mImage.Dispose();
            }
            mImage = DxfBitmap.GetBitmap(mDrawArea.Width, mDrawArea.Height);
            updatePosition();
        }

        /// <summary>
        /// ƒpƒ^[ƒ“•`‰æ
        /// </summary>
        public void Draw()
        {
            GDataChanged();
            DrawPatternImage((this.Max.X - this.Min.X) / 2.0f, (this.Max.Y - this.Min.Y) / 2.0f);
        }
        #endregion

        #region ƒCƒxƒ“ƒgƒnƒ“ƒhƒ‰
        /// <summary>
        /// ƒpƒ^[ƒ“ÇÃØŸ∂Ø±›∞ƒÞ≤π∏Þ™¿“›Ã≠ﬂ∏Þ¨›Ãﬁ®›Ã
        /// </summary>
        /// <param name="sender">∆∞¿µÃßŸ«§Â›Ò</param>
        /// <param name="e">‰›ÅºßŸ—ÿ∞</param>
        private void mPatternInfo_Click(object sender, EventArgs e)
        {
            TELRAVIO.Window.DispDetails aDetailWindow = new TELRAVIO.Window.DispDetails(this);
            aDetailWindow.ShowDialog();
        }
        #endregion


        #region ±≤À≤Ω≤Ã◊ÿ∂ŸÌçﬁ™¿
        /// <summary>
        /// ±≤À≤Ω⁄»ͨí^∂Ì√≤ƒ◊ÿÇÕÖÑ
        /// </summary>
        private void initializeComponent()
        {
            //ÕŸƒÿ
            System.Drawing.Font fn = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.0F);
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

            //≥ŸÙ∏Øƒ”›ŸÙ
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

            //∆∞¿µ› ÿÙž
            mClickMenu = new ToolStrip();
            mClickMenu.Size = new Size(80, MARGIN);
            mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + 5 + 2);
            mClickMenu.Dock = DockStyle.None;
            mClickMenu.GripStyle = ToolStripGripStyle.Hidden;
            mClickMenu.Visible = false;

            //∆∞¿µ› ÿÙž-Ã®≤›ÃﬁÌæ
            mClickMenuMemo = new ToolStripButton();
            Bitmap icon_memo = TELRAVIO.Properties.Resources.b16_Rem;
            mClickMenuMemo.Image = icon_memo;
            mClickMenuMemo.ImageTransparentColor = icon_memo.GetPixel(0, 0);
            mClickMenuMemo.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Note;
            mClickMenuMemo.Click += new EventHandler(mInputNote_Click);
            mClickMenu.Items.Add(mClickMenuMemo);

            //∆∞¿µ› ÿÙž-±›ﬁŸŸ¬
            mClickMenuEdit = new ToolStripButton();
            Bitmap icon_edit = TELRAVIO.Properties.Resources.b16_Edit;
            mClickMenuEdit.Image = icon_edit;
            mClickMenuEdit.ImageTransparentColor = icon_edit.GetPixel(0, 0);
            mClickMenuEdit.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Edit;
            mClickMenuEdit.Click += new EventHandler(mClickMenuEditPattern_Click);
            mClickMenu.Items.Add(mClickMenuEdit);

            //∆∞¿µ› ÿÙž-∑—›ÿ¿
            mClickMenuDelete = new ToolStripButton();
            Bitmap icon_delete = TELRAVIO.Properties.Resources.b16_DELETE;
            mClickMenuDelete.Image = icon_delete;
            mClickMenuDelete.ImageTransparentColor = icon_delete.GetPixel(0, 0);
            mClickMenuDelete.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Delete;
            mClickMenuDelete.Click += new EventHandler(mClickMenuDelete_Click);
            mClickMenu.Items.Add(mClickMenuDelete);

            //∆∞¿µ› ÿÙž-Ã‡ÊìŸÛº
            mClickMenuRename = new ToolStripButton();
            Bitmap icon_rename = TELRAVIO.Properties.Resources.b16_RENAME;
            mClickMenuRename.Image = icon_rename;
            mClickMenuRename.ImageTransparentColor = icon_rename.GetPixel(0, 0);
            mClickMenuRename.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Rename;
            mClickMenuRename.Click += new EventHandler(mClickMenuRename_Click);
            mClickMenu.Items.Add(mClickMenuRename);

            //∆∞¿µ› ÿÙž-¨›Ãﬁ®›ÃœØ ››¯
            mClickMenuPatInfo = new ToolStripButton();
            Bitmap icon_detail = TELRAVIO.Properties.Resources.b16_Details2;
            mClickMenuPatInfo.Image = icon_detail;
            mClickMenuPatInfo.ImageTransparentColor = icon_detail.GetPixel(0, 0);
            mClickMenuPatInfo.ToolTipText = TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Detailed;
            mClickMenuPatInfo.Click += new EventHandler(mPatternInfo_Click);
            mClickMenu.Items.Add(mClickMenuPatInfo);
            Controls.Add(mClickMenu);

            //Draw¨›√
            mDrawArea = new PictureBox();
            mDrawArea.BorderStyle = BorderStyle.None;
            mDrawArea.Click += new EventHandler(mCLabelCommon_Click);
            mDrawArea.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mDrawArea.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mDrawArea.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mDrawArea.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            Controls.Add(mDrawArea);

            //±›∞›Ã®≤›Ã◊ÿÇÕÖÑ
            //PatternNo-itemÇ 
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

            //ÕŸƒÿ-±›∞›Ã®ƒÞ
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

            //FileName-itemÇ 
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

            //FileName-itemÇﬁ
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

            //DataType-itemÇﬁ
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

            //’Ê≥ÌÕ”›◊ ‹ ﬂÿÙž
            relayoutControl();
            ContextMenuStrip = makeSelectMenu();
        }

        /// <summary>
        /// ƒpƒ^[ƒ“ÉCƒ[ƒW•`‰æ
        /// </summary>
        /// <param name="pWidth">•</param>
        /// <param name="pHeight">‚‚³</param>
        /// <param name="pZoomRate">Âı’u</param>
        /// <param name="pDrawNeedle">”÷¿◊¿◊ŸÛº</param>
        /// <param name="pGraphics">•`‰ææ½∏</param>
        /// <param name="pHasInternalOffset">¿∞›ƒÞ√≤š¿≤ˆ</param>
        /// <param name="pHasExternalOffset">¿≤βÃ√≤š¿≤ˆ</param>
        /// <param name="pExternalOffset">¿≤βÃ√≤š¿≤ˆÃﬁ€òç≤±›Â›Ò</param>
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
            //–ÕΩﬁ›¿—◊ ‹œÆÚ›Ñ¿À∞Ÿ
            if (mBADataCount <= 0)
            {
                //1ª∏ÞﬂÄ§ÀÃﬁÒ◊Ù
                return;
            }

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

            //≤œø¿€∞ºﬁ
            PointF bDstCenterPoint = new PointF(pWidth / 2, pHeight / 2);
            bDstCenterPoint = Unit.DrawToGARDATIA(bDstCenterPoint);

            //ƒpƒ^[ƒ“≥µœÆÃÓºÆ›
            aProcessPoint = new PointF((mStartPosition.X - mCenter.X), (mStartPosition.Y - mCenter.Y));
            //zoom¢æ
            aProcessPoint.X = aProcessPoint.X * pZoomRate;
            aProcessPoint.Y = aProcessPoint.Y * pZoomRate;

            //≥µœÆÃÓºÆ›ÅÀ
            //…÷Ì“∏ﬁ€ÿÇÕŸ∆∞¿µÇÃïœç◊
            bDrawPointer.Add(new PointF());
            bNeedle.Add(new NeedlePoint());
            bLineType.Add(false);
            bDrawPointer[0] = new PointF((bDstCenterPoint.X + aProcessPoint.X), (bDstCenterPoint.Y - (aProcessPoint.Y)));
            mNeedles[0] = new PointF((bDstCenterPoint.X + aProcessPoint.X), (bDstCenterPoint.Y - (aProcessPoint.Y)));

            //9’çé≈ììóàì_Ç≈ÇÕÉXÉ^Å[Ég’n_Ç‡ÉJÉEÉìÉg
            if (!mIsFirstBlock || (0 != mStartPosition.X || 0 != mStartPosition.Y))
            {
                //ÕΩﬁ›¿——ŸÙß±›ŸÙÇÃä÷éZ(9:’çé≈)
                for (bFirstSewindex = 0;
                     bFirstSewindex < mBADataCount;
                     bFirstSewindex++)
                {
                    if (mGADatas[bFirstSewindex].Control != 03 && mGADatas[bFirstSewindex].Control != 27)//1’n∂∑¡«∆˚√≤ƒﬂÒ÷ª≥¿∂Ø
                    {
                        break;
                    }
                    else
                    {
                        //9’çé≈çsÇí«â¡
                        //4ÅA28ÅÅÉäÉsÅ[ÉgÇã∞Ç·Ç¶ÇÈÅB
                        aHPPoint.X += mGADatas[bFirstSewindex].XPos;
                        aHPPoint.Y += mGADatas[bFirstSewindex].YPos;
                    }
                }
            }

            PointF bMoveReference = new PointF();//¿∞æ≠Ÿ
            PointF bDrawReference = new PointF();//ÕŸƒÿæﬂƒÿ
            int i = 1;
            for (; i < mBADataCount; i++)
            {
                NeedlePoint aDrawNeedle = new NeedlePoint();
                aDrawNeedle.Rect = new RectangleF();

                //∂∑›“°ÅÀ¡«
                if (0 < (mGATaioDatas[i - 1] & 0xC000))
                {
                    aDrawNeedle.IsTacking = true;
                }
                else
                {
                    aDrawNeedle.IsTacking = false;
                }

                switch (mGADatas[i - 1].Control & 0x1F)
                {
                    case 1:     //256ÿ NÈhô  N:’çé≈åãâ èIìπî∫Ç¢î€¿– 
                        {
                            mNeedles[i] = new PointF();
                            bMoveReference.X += mGADatas[i - 1].XPos;
                            bMoveReference.Y += mGADatas[i - 1].YPos;

                            mNeedles[i].X = mNeedles[0].X + bMoveReference.X * pZoomRate;
                            mNeedles[i].Y = mNeedles[0].Y - (bMoveReference.Y * pZoomRate);
                            if (bFirstSewindex < i)//…€∞ƒÞàÍî‘æ ÷ÆŒﬂ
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
                    case 3://768XA 5 X–ÉhÏ                    N:’çé≈åãâ èIìπî∫Ç¢î€¿– 
                    case 27://864ÿú ÙÆ X–ÉhìñÈhë≈ç¿ﬁ        N:’çé≈åãâ èIìπî∫Ç¢î€¿– 
                        {
                            //EMOÇ‹Ç∏“õºÆ›ºÿÇÕÔæ≠Ÿ…€⁄
                            //’çé≈åãâ »øÇ…◊ł۰∏Þ¨›Ãﬁ…€∞ƒÞÇ∆æﬂƒÿ◊ÿÇÕÖ∫∏Þ
                            mNeedles[i] = new PointF();
                            bMoveReference.X += mGADatas[i - 1].XPos;
                            bMoveReference.Y += mGADatas[i - 1].YPos;

                            mNeedles[i].X = mNeedles[0].X + bMoveReference.X * pZoomRate;
                            mNeedles[i].Y = mNeedles[0].Y - (bMoveReference.Y * pZoomRate);

                            if (bFirstSewindex < i)//…€∞ƒÞàÍî‘æ ÷ÆŒﬂ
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
                    default:    //Ã®≤›ÃﬁÌæöæﬂƒÿ€‹▀  //◊ÿœæ«∏ﬁ)N:∑◊Ì€‹▀4(ΩÿœÊÆ›4,¨بê4,ÕäﬁÁà⁄Æ—4)ÿÛΩ¬¿4 ”⁄4
                        {
                            //Ô æ≠Ÿ…€⁄*æﬂƒÿ…€⁄
                            mNeedles[i].X = mNeedles[i - 1].X;
                            mNeedles[i].Y = mNeedles[i - 1].Y;
                            if (bFirstSewindex < i)//…€∞ƒÞàÍî‘æ ÷ÆŒﬂ
                            {
                                //“›Ã‚›ƒﬁæﬂƒÿ…€⁄
                                bDrawPointer.Add(new PointF(bDrawPointer[bDrawPointer.Count - 1].X, bDrawPointer[bDrawPointer.Count - 1].Y));
                                bNeedle.Add(aDrawNeedle);
                                bLineType.Add(false);
                            }
                            break;
                        }
                }
            }

            //Ê®Î≤øÇÉGÉâÅ[ÇÕÉXÉ^Å[Ég’n_ÇÕçÌèúóvÇ»Çµ

            //ÿÛΩ¬¿’Êﬂ€ľﬂë§
            PointF[] aDrawPatterns = new PointF[bDrawPointer.Count];
            //Label◊ﬂ¿Ÿ¿ÿØÃ◊ÿœÆÃﬁ€òç
            PointF aPatternOffset = new PointF((aHPPoint.X * pZoomRate), (aHPPoint.Y * pZoomRate));
            float bNeedleSize = NEEDLE_POINT;
            for (i = 0; i < bDrawPointer.Count; i++)
            {
                //¿ÒŸ¿◊ÛΩ¬¿’Æ¿€ŸŸΩﬁæﬂƒÿ«÷µÈﬂ€™º≤ºÆ›
                aCenterPoint = new PointF(bDrawPointer[i].X + aPatternOffset.X, bDrawPointer[i].Y - aPatternOffset.Y);

                //Picturerbox§ÈÕœÆÃﬁ€òç…÷π€ŸŸΩﬁæﬂƒÿ÷µÈﬂ€Ãﬁö◊≤
                bDrawPointer[i] = Unit.GARDATIAToDraw(aCenterPoint);
                aDrawPatterns[i] = bDrawPointer[i];

                //◊ÿœæ«∏ﬁÃÞ√◊ÿöæ≤ΩﬁºÆ›ºÿÃﬁ€òç
                aNeedleRange = bNeedle[i];
                RectangleF aNeedleRect = aNeedleRange.Rect;
                aNeedleRect.X = aDrawPatterns[i].X - (bNeedleSize) / 2;
                aNeedleRect.Y = aDrawPatterns[i].Y - (bNeedleSize) / 2;
                aNeedleRect.Width = bNeedleSize;
                aNeedleRect.Height = bNeedleSize;
                aNeedleRange.Rect = aNeedleRect;
                bNeedle[i] = aNeedleRange;
            }
            for (i = 0; i < mNeedles.Length; i++)
            {
                mNeedles[i] = Unit.GARDATIAToDraw(mNeedles[i]);
            }
            //¨ÕÑÃﬁ€òç◊ÿœæ«∏ﬁ
            for (i = 0; i < bFirstSewindex; i++)
            {
                //‚∑’Îº≥∏ÛºÆ›ÇÃﬁ€òç
                mNeedles[i].X = mNeedles[bFirstSewindex].X;
                mNeedles[i].Y = mNeedles[bFirstSewindex].Y;
            }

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

            List<PointF[]> aDrawPointsList = new List<PointF[]>();
            List<PointF> aSplittedPoints = new List<PointF>();
            bool lineTypeChanged = false;

            if (1 < bLineType.Count)
            {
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
                        //µƒˇ¿◊¡«•◊œæ«∏ﬁÇÃï™äÑï€ë∂
                        aDrawPointsList.Add(aSplittedPoints.ToArray());
                        aSplittedPoints.Clear();

                        //◊ÿœæ«∏ﬁÃÃßŸÃﬁÒõþΩ¬¿’Æﬁ€ÿ(ΩºÆﬂπ›Ω§ºÆ›ÀºﬁŸΩ¬¿’Æﬁ€ÿ)
                        aSplittedPoints.Add(aDrawPatterns[i - 1]);//◊ÿœæ«∏ﬁ
                        aSplittedPoints.Add(aDrawPatterns[i]);//ﬁ®œŸŸΩ
                    }
                    else
                    {
                        //◊ÿœæ«∏ﬁªØΩ≥œ∏ﬁ◊ÿœæ«∏ﬁÃÃßŸÃﬁÒõþΩ¬¿’ÆﬁÆ›
                        aSplittedPoints.Add(aDrawPatterns[i]);
                    }
                }
            }
            if (0 < aSplittedPoints.Count)
            {
                //ÃßŸÃﬁÒõþΩ¬¿’ÆﬁÆ›π›Ω§Ã◊ÿœæ«∏ﬁÇ‹Ç¢ÇÃÇ≈π›Ω§Ãﬂ
                aDrawPointsList.Add(aSplittedPoints.ToArray());
            }

            //∞≥ºﬁÕΩﬁŸÇ÷Ãﬁ€òç
            Graphics g = pGraphics;

            if (mImage.Width == pWidth && mImage.Height == pHeight)
            {
                //‘ÿÆÃﬂÕΩﬁŸÇÊÇËÇ‡Èº…€∞ƒÞÕΩﬁŸÇ™àÍÇ¬ÇæÇØÇÃèÍçáÇÕÇ±Ç±
                //’Ê≥ÌÕ…€∞ƒÞÇâÊñ ÇÃé¿ç€àâíuÇ÷Ãﬁ€òç
                if (!pHasInternalOffset && !pHasExternalOffset)
                {
                    g.Clear(Color.Transparent);
                }
                drawOrgBlock(g, aDrawPatterns[0]);
                drawNeedles(g, aDrawPointsList, bLineType, bNeedle, bFirstSewindex, pDrawNeedle, bFirstSewindex);
            }
            else
            {
                using (Bitmap bitmap = DxfBitmap.GetBitmap(pWidth, pHeight))
                {
                    using (Graphics tmp = Graphics.FromImage(bitmap))
                    {
                        tmp.Clear(Color.Transparent);
                        drawOrgBlock(g, aDrawPointsList[0][0]);
                        drawNeedles(tmp, aDrawPointsList, bLineType, bNeedle, bFirstSewindex, pDrawNeedle, bFirstSewindex);
                    }

                    //»˘Ê◊ÿÆÃﬂ»Ê◊ÿé¿ç€ÉTÉCÉYÇ÷Ãﬁ€òç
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

            //◊¿œ±≤À≤Ω…÷π€
            if (mIsBoxed)
            {
                g.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }

            if (mIsActive)
            {
                g.DrawRectangle(Pens.Red, new Rectangle(1, 1, this.Width - 2, this.Height - 2));
            }
        }

        private void drawNeedles(Graphics pGraphics, List<PointF[]> pLinePointsList, List<bool> pIsSewingLine, List<NeedlePoint> pNeedles, int pOffset, bool pDrawNeedle, int pNeedleOffset)
        {
            int j = 1;
            //◊ÿœæ«∏ﬁÃÃßŸÃﬁÒõþΩ¬¿’Æﬁ€ÿÇÕÖÑÇÕÖ∫∏Þ
            Pen aPen = new Pen(mNeedleColor);

            foreach (var aPoints in pLinePointsList)
            {
                //◊ÿœæ«∏ﬁÃÃßŸÃﬁÒú›Ò›‘ΩÄ
                //◊ÿœΩ¿ÆŸƒﬁÆﬂÃßŸÇ¥
                //j:Æ›ÕΩﬁŸÃﬁÒ–º∏ﬁº≤ºÉºÆ›1Ç‡Àƒﬁ∞“›Ñ✾þÛ±ÇÃﬁœº ﬁ˘‹˚‘≤¥º≤ºÆ›(5+1)-1(1)=5Ç≈Àƒﬁ∞“›Ñ◊ÿœæ«∏ﬁÇÕ5º≤ºÇ≈’Äﬁ∏ﬁ◊ÃﬂÒ≥√≤⁄ΩΩ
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

            if (!pDrawNeedle)
            {
                return;
            }

            SolidBrush aBrush = new SolidBrush(mNeedleColor);
            SolidBrush bSelectedBrush = new SolidBrush(SELECTED_NEEDLE);
            SolidBrush bUndecidedBrush = new SolidBrush(UNDECIDED_NEEDLE);
            SolidBrush bBackTackingBrush = new SolidBrush(BACKTACKING_NEEDLE);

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

            drawCodes(pGraphics, pNeedles, pNeedleOffset);
        }

        private void drawCodes(Graphics pGraphics, List<NeedlePoint> pNeedles, int pNeedleOffset)
        {
            if (mIsDispCode)
            {
                for (int i = 0; i < mBADataCount; i++)
                {
                    RectangleF aDrawingPoint;
                    switch (mGADatas[i].Control & 0x1F)
                    {
                        case 1://256
                        case 3://768
                        case 27://864
                            {
                                continue;
                            }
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
                        default://Ãﬁÿ√≤›ÿØ∂ŸÔÅÀπ›Ω§…€∞ƒÞÇ∆æﬂƒÿŸΩﬁæﬂƒÿ÷µÈﬂ€™º≤ºÆ›Äﬁ›‚›»›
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
        /// ÿÛΩ¬¿’ÃßœÆ›ºÿÇÃ◊ÿöæ≤Ω…€∞ƒÞÃﬂŸﬁ∞Ãﬂõ›Ñ
        /// </summary>
        /// <param name="pOrgPoint">…€∞ƒÞÃﬂŸﬁ∞Ãﬂõ›ÑœÆ›º</param>
        /// <param name="pGraphics">•`‰ææ½∏</param>
        private void drawOrgBlock(Graphics pGraphics, PointF pOrgPoint)
        {
            Pen aPen = new Pen(ORIGIN_COLOR);
            pGraphics.DrawLine(aPen, pOrgPoint.X - 10, pOrgPoint.Y, pOrgPoint.X + 10, pOrgPoint.Y);
            pGraphics.DrawLine(aPen, pOrgPoint.X, pOrgPoint.Y - 10, pOrgPoint.X, pOrgPoint.Y + 10);
            aPen.Dispose();
            //◊¿œ±≤À≤Ω…÷π€
            if (mIsBoxed)
            {
                pGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }
        }

        /// <summary>
        /// »´ÿØ∞¿ƒ›ÿŸÇÃœÆ›ºÿÇÃÁ≤€—Éfª∏ﬁ®›Ãﬁ®›Ãǿ≤ˆ
        /// </summary>
        private void updatePosition()
        {
            mMax.X = mStartPosition.X;
            mMax.Y = mStartPosition.Y;
            mMin.X = mStartPosition.X;
            mMin.Y = mStartPosition.Y;

            PointF aCenterPoint = new PointF(mStartPosition.X, mStartPosition.Y);

            mAbsPoints[0] = new PointF(aCenterPoint.X, aCenterPoint.Y);

            for (int i = 0; i < mBADataCount; i++)
            {
                byte bCommand = mGADatas[i].Control;//…€∞ƒÞ¨ÿØ∞¿ÿ¿›ƒﬁ◊¿œ

                switch (bCommand & 0x1F)
                {
                    case 1://Ÿﬁ∞ÃﬂõÑ
                    case 3://…€÷ª≥
                    case 27://…€÷ª≥/…€⁄πﬁ›ŸŸΩﬁØÃß¿›ÿØ∞¿∞ŸÃﬁ€òç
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

            //æ≠∂‰¿
            mCenter = new PointF((mMin.X + ((mMax.X - mMin.X) / 2)), (mMin.Y + ((mMax.Y - mMin.Y) / 2)));
        }

        /// <summary>
        /// ◊ÿöæ≤Ω“›ÃﬁŸ∆ƒ∏≈µµ≤Ω‹∏Þ ÌÆ º“›Ñ(=◊ÿöæ≤ <= ◊ŸÛºÌÆ¿◊ÿöæ≤Ω≠Ÿºﬁ)¡jΩa‹ØÁｄ“×¡«˚√≤Ãﬁ€òç
        /// </summary>
        /// <param name="pWidth">ÿÛΩ¬¿’Æÿﬁ«€ÿﬂ€Â¥›∏Ãﬁªﬁ›◊ ‹</param>
        /// <param name="pHeight">ÿÛΩ¬¿’Æÿﬁ«€ÿﬂ€Â¥›∏Ãﬁªﬁ›◊ ‹</param>
        /// <returns>ÿÛΩ¬¿’Æÿﬁ«€ÿﬂ€Â¥›∏Ãﬁª≤πﬁ€ƒﬁÕΩﬁŸ∆∞¿¶—√’</returns>
        private float getImageFitZoomRate(float pWidth, float pHeight)
        {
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
        /// ƒpƒ^[ƒ“ÉtÉ@ÉCÉãñºåüç∏
        /// </summary>
        /// <param name="pFileName">ÉpÉX/ÉtÉ@ÉCÉãñº</param>
        /// <param name="pdt">ÉpÉ^Å[ÉìÉ^ÉCÉv</param>
        /// <param name="patternNo">ÉpÉ^Å[ÉìNO</param>
        /// <returns>0:³≤›≥/-1:•Ï≤›≥</returns>
        private int checkPatternFileName(string pFileName, ref PatternDataType pdt, ref int patternNo)
        {
            int bRetVal = 0;
            patternNo = 0;
            pdt = PatternDataType.None;

            string bFileName = pFileName.Remove(0, pFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            string[] AfterSplitStr = bFileName.Split('.');

            if (3 == AfterSplitStr.Count())
            {
                if ("ptg" == AfterSplitStr[2].ToLower())
                {
                    if (!Int32.TryParse(AfterSplitStr[1], out patternNo))
                    {
                        //û°¿∞≥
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
                    //È›ﬁŸロ®⁄≤◊ÿﬂ≤π∏Þª∂›Ë€…€ƒﬁ°ƒﬁ°
                    pdt = PatternDataType.None;
                }
            }
            else if (2 == AfterSplitStr.Count())
            {
                if (!Int32.TryParse(AfterSplitStr[1], out patternNo))
                {
                    patternNo = -1;
                }

                //›é›Å€ãÒÁÇÕû°¿∞Øå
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
                //È›ﬁŸãÒÁﬂ≤◊ÿ≥“›
                //÷ÀﬁΩﬁŸ›ﬂÿØ∞¿”∂◊¿œÕﬂ≤øØƒﬁÃßŸ
                pdt = PatternDataType.None;
            }

            if (PatternDataType.None == pdt)
            {
                bRetVal = -1;
            }

            return bRetVal;
        }

        /// <summary>
        /// ƒpƒ^[ƒ“ÉfÅ[É^èÓïÒìÆìI
        /// </summary>
        /// <param name="pFileName">•‹≤Ÿπ›ÿØ∞¿™Ã±≤◊ÿ</param>
        /// <param name="pdt">ÕΩﬁŸÃﬁ¿ø∞ƒﬁœº◊ﬂ€ƒﬁ</param>
        /// <returns>0:≥“êÙ/-1:≤œ◊</returns>
        private int readPatternData(string pFileName, PatternDataType pdt, int patternNo)
        {
            int bRetVal = 0;

            mCDataType.Text = "";
            mPatDataType = pdt;
                            
            //updatetimeÇÃÉZÉbÉg
            mDate = System.IO.File.GetLastWriteTime(pFileName).ToString();

            //É|ÉbÉvÉAÉbÉvï\é¶
            mGDataSize = "-";
            mADataSize = "-";
            mDataVer = "-";
            mThickness = "-";
            mTableNo = "-";
            mType = "";

            //É|ÉbÉvÉAÉbÉvï\é¶
            int iRet = -1;

            //¬≤÷ƒﬁº∞ƒﬁœºﬁ÷∞›ƒﬁ⁄¨ÿØ∞¿(›ﬁØ∏ﬁÇ¡Ã®≤›ÃɨÉxÉãÇ…Ç≤ﬁ˙Ãﬂ)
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

            //É|ÉbÉvÉAÉbÉvï\é¶(Åõ+Ÿﬁ∞ÃﬂõÑGÉçÅ[µπ⁄¨ÿØ∞¿…÷Æ›Ñ)
            if (0 == iRet)
            {
                mCDataType.Text = mType;
            }

            //Èﬂ““¬Õﬂ≤ºÆ››–ΩÃﬂ≤ºﬁº∞ƒﬁœº«ÃÈ„›‹ÿØ∞¿
            if (PatternDataType.None != pdt && 0 == iRet)
            {
                //Label◊ﬂ¿Ÿ¿ÿØÃ◊ÿœÆÃﬁ€òç
                mCTitlePatternNo.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_PatternNo;
                mCTitleDataType.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_Type;
                mCTitleSewingNo.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_ActualStitches;
                mCTitleNote.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_Note;

                mCPatternNo.Text = mPatternNo = Convert.ToString(patternNo);

                //Æ›œ∞≤¿ﬁ÷∏≥Åõƒﬂ≤π∏Þæ◊∞ƒﬁ®›Ãﬁ®›ÃµºÆ›◊≥≤ÿΩﬁºÆ›
                if (!("BA" == mType || "A" == mType))
                {
                    //…úÆ›œ∞≤¿ﬁµ›Ã©◊≥≤ÿΩﬁºÆ›(ƒﬁœ)
                    mCTotalStitch.Text = mTotalStitches = getTotalGACount(ref mGADatas).ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;
                }

                //◊¿œ°€∞ƒÞ≥≤ÿΩﬁºÆ›
                bRetVal = getNuiCount(ref mGADatas);
                mCSewingNo.Text = mActualStitches = Convert.ToString(bRetVal) + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;

                string bMemo = "";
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
                //¡ÿ€ðÕΩﬁ≤ºÆ◊ÿ◊€
                HeadBuf = gHeadGet(fs);
                //Æ∞››ƒﬂ√∫ﬁ€√Ÿ€ºﬁŸ æﬁﬁ¨ÿØ∞¿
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

            //pd_chk_dat_kaishuƒƒ\ÉbÉhÇ™Ç¬Ç≠ÇÈ
            System.IO.FileStream fs = null;

            //“ƒ…≤πÃ±≤◊ÿÙºÆ›
            try
            {
                fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (Exception)
            {
                iRet = -1;
                return iRet;
            }

            //Æ∞››ƒﬂ√»∞ÀÆ›ºﬁŸøº€›
            if (fs.Length < GARDATIA.Gardatia32.HEADER_SIZE)
            {
                iRet = -1;
            }
            try
            {
                if (0 == iRet)
                {
                    //¡ÿ€ðÕΩﬁ≤ºÆ◊ÿ◊€
                    GDatHeadBuf = gHeadGet(fs);
                    //“›Ê≥ÇÆ›ªﬁ›◊ ‹ŒﬂÕŸƒÿ
                    mDataVer = System.Text.Encoding.ASCII.GetString(GDatHeadBuf.bytVersion);
                    //•Ê€≥∞ÿπ›Æ›ªﬁ›◊ ‹ŒﬂÕŸƒÿ
                    mThickness = GDatHeadBuf.shtPfRevise.ToString();
                    mTableNo = (GDatHeadBuf.shtTableNo + 1).ToString();

                    int GDataSize = GARDATIA.Gardatia32.HEADER_SIZE + (GDatHeadBuf.ushGSize + (int)(GDatHeadBuf.uinGADataSize / 6) * 2 + (int)GDatHeadBuf.uinGADataSize);
                    if (fs.Length == GDataSize)
                    {
                        gDataBytes = new Byte[GDatHeadBuf.ushGSize];

                        Array.Clear(gDataBytes, 0, gDataBytes.Length);

                        //Gª¸∞¿€∞ƒÞ…÷È“›É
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
                    //Ã®≤›œÆéﬁ╩›ƒ¿œºﬁØƒﬁºÆﬁ›
                    gBufToGdata(gDataBytes, ref gdat, GARDATIA.Gardatia32.MAX_GDATA_SIZE);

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
                    }

                    if (0 == iRet)
                    {
                        //≤›ﬁÙ’∏∞›ŸÙ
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
            //pd_chk_dat_kaishuƒƒ\ÉbÉhÇ™Ç¬Ç≠ÇÈ
            
            System.IO.FileStream fs = null;
            
            //“ƒ…≤πÃ±≤◊ÿÙºÆ›
            try
            {
                fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            }
            catch (Exception)
            {
                iRet = -1;
                return iRet;
            }
            //Æ∞››ƒﬂ√»∞ÀÆ›ºﬁŸøº€›
            if (fs.Length < GARDATIA.Gardatia32.HEADER_SIZE)
            {
                iRet = -1;
            }

            if (0 == iRet)
            {
                //¡ÿ€ðÕΩﬁ≤ºÆ◊ÿ◊€
                stEDataHead EDataHeaderBuff = eDataHeadGet(fs);
                mTableNo = (EDataHeaderBuff.shtTableNo + 1).ToString();

                //Êó≤µÉTÉCÉYÇä‹ÇﬁÉoÉCÉgêî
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
                    // Versionæ≤º«Æ›ªﬁ›◊ ‹ŒﬂÕŸƒÿãÊÌ
                    Byte[] eaVer;
                    eaVer = new Byte[] { readText[60]
                                       , readText[61]
                                       , readText[62]
                                       , readText[63] };
                    mDataVer = System.Text.Encoding.ASCII.GetString(eaVer);

                    readText.CopyTo(bBATempBuff, 0);
                    iRet = TELRAVIO.GARDATIA.Gardatia32.pd_bb2gg_byte(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, ref HeadBuf[0], ref bBATempBuff[0], ref pdwReadSize);
                    if (0 == iRet)
                    {
                        Array.Resize(ref readText, (int)pdwReadSize);
                        Array.Resize(ref bBATempBuff, (int)pdwReadSize);

                        bBATempBuff.CopyTo(readText, 0);

                        Array.Resize(ref readText, GARDATIA.Gardatia32.HEADER_SIZE + ((readText[4] << 8) + readText[5]));

                        if (null == readText)
                        {
                            iRet = -1;
                        }
                        else
                        {
                            try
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

                                    //â∫∑≤£Éfª∏ﬁ®›ÃÇî‘évÇ÷
                                    //(≤›ﬁÙ€ª≤ºÆ›…÷È“›Ñ[BYTE]
                                    //ixÃﬁ€í[BYTE])
                                    int DataSize;
                                    DataSize = strDll.B_DATA_CNT * 8;
                                    mGDataSize = DataSize.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;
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

        private int readBAData(string pFileName, PatternDataType pType, ref GARDATIA.GAData[] pGAData)
        {
            Byte[] readText = new Byte[8];
            int iRet = 0;
            Byte[] bBATempBuff = new Byte[200000 + GARDATIA.Gardatia32.HEADER_SIZE];
            GARDATIA.GAData[] gadat = new GARDATIA.GAData[GARDATIA.Gardatia32.MAX_GADATA_SIZE];//ÛcÛ∞ Ù»‹Vo_
            short[] ushGATaioDatas = new short[GARDATIA.Gardatia32.MAX_GADATA_SIZE];//ÛcÛ∞ Ù»‹Vo_
            GARDATIA.GData[] gdat = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];//ÛcÛ∞ Ù»‹Vo_
            GARDATIA.InPos[] gInposi = new GARDATIA.InPos[GARDATIA.Gardatia32.MAX_INPOS_SIZE];//ÛcÛ∞ Ù»‹Vo_
            GARDATIA.StrDll strDll;//ÛcÛ∞ Ù»‹Vo_
            strDll = new GARDATIA.StrDll();//ÛcÛ∞ Ù»‹Vo_
            long pdwReadSize = 0;//ÛcÛ∞ Ù»‹Vo_
            short dat_syu = GARDATIA.Gardatia32.INT_DF_BA_DATA;//ÛcÛ∞ Ù»‹Vo_
            try
            {
                //AÀ∞ƒÞª∂›Ë€…€ƒﬁ°“Ê◊∂“›º“Ω≤ºﬁÊÆ›¥›(3000)=‹º“›ƒ€¨ÿº€›Ê◊¥(0300)‹∏ﬁ≤ºÆ›Æ›(4=256)/2=512
                Array.Resize(ref readText, 8);
                iRet = ReadBinaryFile(pFileName, ref readText);
            }
            catch (Exception)
            {
                iRet = -1;
            }

            int readCount = readText.Count();
            //¨ÿªﬁ›Ê◊¥ø•—“›Ñ÷ª≥¿◊Ÿ∆ÃﬁÒõ◊¡«
            if (0 != readCount % 4)
            {
                iRet = -1;
            }
            else
            {
                //À∞ƒÞœÆ›ºÿ¿€◊¡«
                for (int ds = 0; ds < readCount / 4; ds++ )
                {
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
                    strDll.TECADD = (short)(readCount / 4);

                    if (PatternDataType.AData == pType)
                    {
                        //AÀ∞ƒÞª∂›Ë€…€ƒﬁ°œø•◊œ∞≤
                        dat_syu = GARDATIA.Gardatia32.INT_DF_A_DATA;
                    }
                    else
                    {
                        //BAÀ∞ƒÞª∂›Ë€…€ƒﬁ°œø•◊œ∞≤
                        dat_syu = GARDATIA.Gardatia32.INT_DF_BA_DATA;
                    }

                    iRet = TELRAVIO.GARDATIA.Gardatia32.pgx_aa_ba2gg(ref gadat[0], ref ushGATaioDatas[0], ref gdat[0], ref gInposi[0], ref strDll, ref bBATempBuff[0], dat_syu, ref pdwReadSize);

                    if (0 == iRet)
                    {
                        //»ØÃ›πœ∞ƒﬁÅÀÿ◊…÷º€›    
                        Array.Resize(ref bBATempBuff, (int)pdwReadSize);
                        Array.Resize(ref readText, (int)pdwReadSize);

                        bBATempBuff.CopyTo(readText, 0);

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
                                //Ãﬂ◊Ø›π›ˆ ›Ñƒﬁ‹ÿœ∞
                                for (int i = 0; i < gadat.Length; i++)
                                {
                                    pGAData[i].Control = gadat[i].Control;
                                    pGAData[i].ZPos = gadat[i].ZPos;
                                    pGAData[i].XPos = gadat[i].XPos;
                                    pGAData[i].YPos = gadat[i].YPos;
                                    mGATaioDatas[i] = ushGATaioDatas[i];
                                }
                                // ÷≤ºÆ›Ãﬂ◊Ø›π›ˆ›œ∞≤
                                System.IO.FileInfo bFile = new System.IO.FileInfo(pFileName);
                                int bStitch = (int)(bFile.Length);

                                //÷≤ºÆ›
                                mADataSize = bStitch.ToString() + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitByte;

                                //œ∞≤›œ∞≤÷≤ºÆ›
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
        /// ¿≈€∞ƒÞ◊›ŸÒõË›É
        /// </summary>
        /// <param name="pFileName">“ƒ…≤πÃ±≤◊ÿ</param>
        /// <param name="pBuffer">“›Ê≥ÇÆ›</param>
        /// <returns>0:§Ë‹√/-1:’∂œ</returns>
        public int ReadBinaryFile(string pFileName, ref Byte[] pBuffer)
        {
            int iRet = -1;

            if (System.IO.File.Exists(pFileName))
            {
                //“ƒ…≤πÃ±≤◊ÿÙºÆ›
                System.IO.FileStream fs = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                //“›Ê≥∞€ÿ¿
                Array.Resize(ref pBuffer, (int)(fs.Length));
                //“›Ê≥∞€ÿ¿»·“›Éª§
                fs.Read(pBuffer, 0, (int)fs.Length);
                //¡É¿€ƒﬁ«€ÿﬂ
                iRet = 0;
                //ÙºÆ›µœ∏ﬁ ›úØ
                fs.Close();
            }
            else
            {
                //“ƒ…≤πÃ±≤◊ÿûŸŸ
                iRet = -1000;
            }

            return iRet;
        }
        /// <summary>
        /// Gª¸∞¿+Õæﬁ Ú…œÆÃ››¯=8π›Ω§
        /// </summary>
        /// <param name="pBuf">ÕΩﬁŸÃﬁ€¿ø∞</param>
        /// <param name="pGdat">”⁄8πﬁÕƒ›¯Æ›ºM…°ﬁÿﬁÃﬁ€òç</param>
        /// <param name="pLength">ÃﬁÒõΩ–º–≤ºÆ›…÷È“›Ñ</param>
        public void gBufToGdata(Byte[] pBuf, ref GARDATIA.GData[] pGdat, int pLength)
        {
            int ss = pBuf.Length / 8;
            pGdat = new GARDATIA.GData[1];
            Array.Resize(ref pGdat, pLength);

            for (int i = 0, j = 0; i < ss; i++)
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
        /// Æ›ä»Æ››⁄ƒﬁÕﬁ≤12å◊
        /// </summary>
        /// <param name="pBuf">ÕΩﬁŸÃﬁ€¿ø∞</param>
        /// <param name="pGdat">”⁄8πﬁÕƒ›¯Æ›ºM…°ﬁÿﬁÃﬁ€òç</param>
        /// <param name="pLength">ÃﬁÒõΩ–º–≤ºÆ›…÷È“›Ñ</param>
        public void BufToGdata(Byte[] pBuf, ref GARDATIA.GData[] pGdat, int pLength)
        {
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
            int cellCnt = ((pGDataBuffer[4] << 8) + pGDataBuffer[5]) / 8;
            Byte nuicmd1;
            Byte nuicmd2;

            for (int i = 0; i < cellCnt; i++)
            {
                int index = GARDATIA.Gardatia32.HEADER_SIZE + (i * 8);
                nuicmd1 = gHeadListData[index];
                nuicmd2 = gHeadListData[index + 1];
                if (0x01 == nuicmd1)
                {
                    switch (nuicmd2)
                    {
                        case 0x08:      //«œ≥€Ë€Üﬁ›Ã
                            {
                                gHeadListData.RemoveRange(index, 8);
                                cellCnt -= 1;
                                i -= 1;
                            }
                            break;
                        case 0x18:      //Ã›Œﬁ€Ë€Üﬁ›Ã
                            {
                                gHeadListData.RemoveRange(index, 8);
                                cellCnt -= 1;
                                i -= 1;
                            }
                            break;
                        case 0x1E:      //§ÿïÈÕ›¯Æ›ºÏÕﬁ¡ÚﬁÔ›ƒÖå”º›Ñ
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
            gHeadArrayData = gHeadListData.ToArray();
            cellCnt *= 8;
            gHeadArrayData[4] = (Byte)(cellCnt >> 8 & 0xFF);
            gHeadArrayData[5] = (Byte)(cellCnt & 0xFF);
            return gHeadArrayData;
        }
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
        /// ƒp∆ºﬁ∞ƒﬁœºﬁ÷∞›ƒﬁ⁄¨ÿØ∞¿Ã›Ò›‘İÿﬁÆ››úØ
        /// </summary>
        private void updateText()
        {
            //ƒ^ƒCƒgƒ‹•»
            string bFileName = mFilePathName.Remove(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);//mStyleæ¢≥∞($’◊¿◊ØƒţΩ›”×⁄Ã´)
            mCSafeFileName.Text = mFullFileName = bFileName;
            Size aSafeStringSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            mCSafeFileName.Size = new Size(aSafeStringSize.Width, PatternBlock.MARGIN);
            mCSafeFileName.Location = new Point(5, 5);

            string bTotalStitches = Convert.ToInt16(mHeader.ushGADataCount).ToString();
            mCTotalStitch.Text = bTotalStitches + TELRAVIO.Properties.Resources.Text_PatternDetailed_UnitStitches;
            aSafeStringSize = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(aSafeStringSize.Width, PatternBlock.MARGIN);
            mCTotalStitch.Location = new Point(this.Width - 5 - mCTotalStitch.Width, 5);

            mCPatternNo.Text = "";//«÷∞›ﬁÆﬁ◊≤◊¿«›⁄Ÿ
            mCTitleFileName.Text = TELRAVIO.Properties.Resources.Text_PatternDisp_PatternName;

            //◊ §›Ù
            int index = bFileName.IndexOf('.');
            if (0 <= index)
            {
                //.PTG«› ◊Ì∞çÑ∏≈
                mPatternName = bFileName.Remove(index);
            }
            else
            {
                mPatternName = "";
            }
            //Øƒ›àÕΩﬁŸ›
            mCFileName.Text = mPatternName;

            mCDataType.Text = "";//◊ §›Ù
            mCSewingNo.Text = "";//◊¿œ°€∞ƒÞÅÕΩﬁŸœºﬁ÷∞›ƒﬁ⁄¨ÿØ∞¿…÷Æ›Ñ
            mCNote.Text = "";//◊ §›Ù
        }

        /// <summary>
        /// ƒRÉìÉgÉçÅ[ÉãÅEÉåÉCÉAÉEÉgÇçƒç\íz
        /// </summary>
        private void relayoutControl()
        {
            //ÕŸƒÿ
            int aSubLabelPadding = 18;//Label≥¿◊∞ΩºÆ›Ãﬂœø›(15+Uº)
            int aSubLabelMargin = 1;//Labelœ∏ﬂ›Ù(2-1)

            //ÕŸƒÿ-ⱍ›∑”›ŸÙ
            Size aSafeStringSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            mCSafeFileName.Size = new Size(aSafeStringSize.Width, aSubLabelPadding);
            mCSafeFileName.Location = new Point(5, aSubLabelMargin);


            aSafeStringSize = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(aSafeStringSize.Width, aSubLabelPadding);
            mCTotalStitch.Location = new Point(this.Width - 5 - mCTotalStitch.Width, aSubLabelMargin);


            mClickMenu.Size = new Size(80, PatternBlock.MARGIN);
            mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + aSubLabelMargin + 2);

            //Draw¨›√
            mDrawArea.Size = new Size(this.Width - 10, ((this.Width - 10) * 3 / 4));
            mDrawArea.Location = new Point(5, mCSafeFileName.Location.Y + mCSafeFileName.Height + aSubLabelMargin);


            //ÕŸƒÿ-±›∞ƒﬁ”› 
            //width√å§›¨ÿπ›±›∞ﬁﬁ±›∞›¨ÿπ›ºﬁ°
            //(5 + ⁄Ÿﬁ*2 + ÿÛΩ¬¿’Æ*1 + 5)­(5 + ÿÛΩ¬¿’Æ*1 + 5 + ⁄Ÿﬁ*2 +5)
            //(20 + ⁄Ÿﬁ*2 + ÿÛΩ¬¿’Æ*1 + 20)('ë‹~ë‹÷‚ŸÆ›Õﬁ≤)

            //10:ⱍ›¥›¨ÿπ›, 
            int pSubLabelMargn = 10;
            int pSubLabelWidth = this.Width / 2 - 10 + pSubLabelMargn;
            int pSubLabelValueWidth = this.Width / 2 - 10 - pSubLabelMargn;
            //wហब=10ºﬁπﬁ›ﬂÿØ∞¿®›Ãﬁ€Ÿﬁ∞Ãﬂœ›‹À
            //wហº◊≤ΩﬁºÆ›=(170/2-ﬁ·√ﬁÇÃ´)/2;//10
               //1íöÇÃè¨Ç≥Ç¢çÇììÇ™Ñ◊Ç¡ÇƒÇ¢ÇﬂÒ÷ª≥≥…‹º“›ƒ€¨ÿº€›•ƒﬁÿÇ◊ƒﬁ≥
            //Label◊ﬂ¿Ÿ¿ÿØÃ◊ÿœÆÃﬁ€òç
            mCTitlePatternNo.Size = new Size(pSubLabelWidth, aSubLabelPadding);
            mCTitlePatternNo.Location = new Point(5, mDrawArea.Location.Y + mDrawArea.Height + aSubLabelMargin);//º◊≤œ∞1∑øﬁºÆ›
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
            
            mCNote.Size = new Size(this.Width - PatternBlock.MARGIN, aSubLabelPadding + aSubLabelPadding);
            mCNote.Location = new Point(15, mCTitleNote.Location.Y + mCTitleNote.Height + aSubLabelMargin);
        }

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

        private int getNuiCount(ref GARDATIA.GAData[] gad)
        {
            int bStitchValue = 0;

            for (int i = 0; i < gad.Length; i++)
            {
                int nui = 0x1F & mGADatas[i].Control;//NuiÅÀ◊¿œ°€∞ƒÞ≥≤ÿΩﬁºÆ›
                if (1 == nui)//NUI
                {
                    bStitchValue++;//NUI∆ ’“›Ñ‹º“›ƒ€¨ÿº€›Ÿﬁ≤◊ÿ◊ÿØ∞¿πﬁﬁ¨ÿØ∞¿Ãﬁ€òç
                }
            }

            //π›Ω§÷µŸ
            return bStitchValue;
        }

        /// <summary>
        /// ∆∞¿µÃﬂœø››ŸÙﬁº∞›
        /// </summary>
        /// <returns>∆∞¿µÃﬂœø››ŸÙﬁº∞›</returns>
        private ContextMenuStrip makeSelectMenu()
        {
            ContextMenuStrip selectMenu = new ContextMenuStrip();
            Bitmap bitmap = null;

            //∆∞¿µ› ÿÙž-Ã®≤›ÃﬁÌæ¡«
            bitmap = TELRAVIO.Properties.Resources.b16_Rem;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Note, bitmap, new EventHandler(mInputNote_Click));

            //∆∞¿µ› ÿÙž-±›ﬁŸŸ¬
            bitmap = TELRAVIO.Properties.Resources.b16_Edit;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Edit, bitmap, new EventHandler(mClickMenuEditPattern_Click));

            //∆∞¿µ› ÿÙž-∑—›ÿ¿
            bitmap = TELRAVIO.Properties.Resources.b16_DELETE;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Delete, bitmap, new EventHandler(mClickMenuDelete_Click));

            //∆∞¿µ› ÿÙž-Ã‡ÊìŸÛº
            bitmap = TELRAVIO.Properties.Resources.b16_RENAME;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Rename, bitmap, new EventHandler(mClickMenuRename_Click));

            //∆∞¿µ› ÿÙž-¨›Ãﬁ®›ÃœØ ››¯
            bitmap = TELRAVIO.Properties.Resources.b16_Details2;
            bitmap.MakeTransparent(Color.FromArgb(bitmap.GetPixel(0, 0).ToArgb()));
            selectMenu.Items.Add(TELRAVIO.Properties.Resources.Text_PatternDispToolChip_Detailed, bitmap, new EventHandler(mPatternInfo_Click));

            return selectMenu;
        }
        #endregion
        #region ⁄Ãﬁ≥›Ã·∞›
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
