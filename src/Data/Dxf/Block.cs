/*
 * A WinForms control that groups DXF entities into one block. AddData appends each entity and
 * widens the block's bounding box, whose midpoint becomes the block center. A DrawBlockImage
 * overload then renders the entities into a cached bitmap, mImage, which OnPaint copies onto the
 * control, so an image must be drawn before the control first paints. A block made by the
 * parameterless constructor carries the ID from IDMaker.GetOrgID and renders as a crosshair
 * placeholder instead of its data. Clone rebuilds the entities through their constructors, so the
 * copy holds new entity objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TELRAVIO.Data.Dxf
{
    /// <summary>
    /// dxf1つのデータブロックを纏めたクラス
    /// </summary>
    public class Block : UserControl
    {
        //**************************************
        // 　●定数
        //**************************************
        /// <summary>
        /// ブロックのデフォルト幅
        /// </summary>
        public const int BLOCK_WIDTH = 70;

        /// <summary>
        /// ブロックのデフォルト高さ
        /// </summary>
        public const int BLOCK_HEIGHT = 70;

        /// <summary>
        /// 針位置のデフォルト高さ
        /// </summary>
        public const int NEEDLE_POINT = 7;

        /// <summary>
        /// ダウンしていない際の高さ位置
        /// </summary>
        public const int DSP2HP_POINT = 12;

        //**************************************
        // 　●フィールド
        //**************************************
        //--------------------------------------
        // 　○ビットマップ
        //--------------------------------------
        /// <summary>
        /// image情報
        /// </summary>
        private Bitmap mImage;

        //--------------------------------------
        // 　○データ
        //--------------------------------------
        /// <summary>
        /// StartPosition値
        /// </summary>
        private DxfPoint mStartPosition;

        /// <summary>
        /// 此のブロックについているID
        /// </summary>
        private int mID;

        /// <summary>
        /// 各Dxfデータを入れるリスト
        /// </summary>
        private List<DxfBase> mData;

        /// <summary>
        /// 中心点
        /// </summary>
        private DxfPoint mCenter;

        /// <summary>
        /// レイヤ情報
        /// </summary>
        private string mLayer;

        //--------------------------------------
        // 　○Max＆Minデータ
        //--------------------------------------
        /// <summary>
        /// 最小値
        /// </summary>
        private DxfPoint mMin;

        /// <summary>
        /// 最大値
        /// </summary>
        private DxfPoint mMax;

        //--------------------------------------
        // 　●制御用フィールド
        //--------------------------------------
        /// <summary>
        /// 選択中か
        /// </summary>
        private bool mIsSelected;

        //--------------------------------------
        // 　●プロパティ
        //--------------------------------------
        /// <summary>
        /// Gデータ
        /// </summary>
        private GARDATIA.GData[] mGDatas;

        /// <summary>
        /// ブロックの戻り先の位置
        /// </summary>
        private Point mInitLocat;

        /// <summary>
        /// ブロック内データの順序をカウント
        /// </summary>
        private int mNumber = -1;

        /// <summary>
        /// コード表示の有無
        /// </summary>
        private bool mIsDispCode;

        //**************************************
        // 　●メソッド
        //**************************************
        //--------------------------------------
        // 　○コンストラクタ
        //--------------------------------------
        /// <summary>
        /// メインの基となるコンストラクタ
        /// </summary>
        public Block()
        {
            // The default block starts with a fixed square box around the origin. The first entity
            // added through AddData replaces these bounds.
            mMin = new DxfPoint(-17.5F, -17.5F);
            mMax = new DxfPoint(17.5F, 17.5F);

            mCenter = new DxfPoint(0, 0);
            // Marks this as the placeholder block. DrawBlockImage and Clone compare mID with
            // IDMaker.GetOrgID to choose their placeholder paths.
            mID = IDMaker.GetOrgID();
            mNumber = 0;

            block(BLOCK_WIDTH, BLOCK_HEIGHT);
        }

        /// <summary>
        /// ブロックごとのサイズ値により作成される
        /// </summary>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        /// <param name="pNum">ブロック内データの順序</param>
        public Block(int pWidth, int pHeight, int pNum)
        {
            mMin = new DxfPoint();
            mMax = new DxfPoint();
            mCenter = new DxfPoint();
            // Data blocks take their ID from IDMaker.GetID. pNum is the order number that the
            // fitted thumbnail prints in its top-left corner.
            mID = IDMaker.GetID();
            mNumber = pNum;
            block(pWidth, pHeight);
        }

        /// <summary>
        /// 最終的に動作されることになるコンストラクタ
        /// </summary>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        private void block(int pWidth, int pHeight)
        {
            // Setup shared by both constructors: it sizes the control, creates the empty entity
            // list and clears the selection.
            addUserEvent();               // ユーザーイベント追加

            this.Size = new Size(pWidth, pHeight);

            mData = new List<DxfBase>();
            mIsSelected = false;

            // The array is sized by GARDATIA.Gardatia32.MAX_GDATA_SIZE, and its slots keep their
            // default values here.
            mGDatas = new GARDATIA.GData[GARDATIA.Gardatia32.MAX_GDATA_SIZE];
            mInitLocat = Point.Empty;

            //描画を安定させる
            SetStyle(ControlStyles.UserPaint, true);
            // UserPaint sends all drawing through OnPaint, ResizeRedraw repaints on every resize,
            // and transparent back colors become allowed. Together with double buffering, the
            // cached bitmap is copied to the screen in one step.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            DoubleBuffered = true;
        }

        //--------------------------------------
        // 　○メソッド
        //--------------------------------------
        /// <summary>
        /// DXFのデータを追加する
        /// </summary>
        /// <param name="pData">DXFデータ</param>
        public void AddData(DxfBase pData)
        {
            // Entities keep their insertion order, which is also the order in which drawBlockImage
            // draws them.
            mData.Add(pData);

            // The first entity seeds the bounding box and StartPosition. StartPosition reads
            // pData.Starting, so an entity's IsReversal must be set before it is added. For that
            // first entity the checks below change nothing; for later ones they only widen the
            // box.
            if (1 == mData.Count)
            {
                mStartPosition = new DxfPoint(pData.Starting.X, pData.Starting.Y);
                mMin.X = pData.Min.X;
                mMin.Y = pData.Min.Y;
                mMax.X = pData.Max.X;
                mMax.Y = pData.Max.Y;
            }

            if (pData.Min.X < mMin.X)
            {
                mMin.X = pData.Min.X;
            }
            if (pData.Min.Y < mMin.Y)
            {
                mMin.Y = pData.Min.Y;
            }
            if (mMax.X < pData.Max.X)
            {
                mMax.X = pData.Max.X;
            }
            if (mMax.Y < pData.Max.Y)
            {
                mMax.Y = pData.Max.Y;
            }

            // The center is the midpoint of the box. Example: entities with boxes (0,0)-(10,4) and
            // (-2,1)-(6,8) give Min (-2,0), Max (10,8) and Center (4,4).
            mCenter.X = (mMin.X + (mMax.X - mMin.X) / 2);
            mCenter.Y = (mMin.Y + (mMax.Y - mMin.Y) / 2);
        }

        /// <summary>
        /// 各データからブロック表示画像を作成する
        /// </summary>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        public void DrawBlockImage(float pWidth, float pHeight)
        {
            PointF wCenter = new PointF();
            float wDspRatio = 1.0F;

            // 初期ブロック
            if (IDMaker.GetOrgID() == this.mID)
            {
                // Placeholder block: the bitmap is rebuilt at BLOCK_WIDTH × BLOCK_HEIGHT, ignoring
                // pWidth and pHeight. It shows a red crosshair, 20 pixels across, at its center
                // inside a black frame.
                if (!(null == this.mImage))
                {
                    this.mImage.Dispose();
                }
                mImage = DxfBitmap.GetBitmap(BLOCK_WIDTH, BLOCK_HEIGHT);

                using (Graphics wGraphics = Graphics.FromImage(mImage))
                {
                    wGraphics.Clear(Color.Transparent);

                    // 中心点
                    wGraphics.DrawLine(Pens.Red,
                        mImage.Width / 2 - 10, mImage.Height / 2 ,
                        mImage.Width / 2 + 10, mImage.Height / 2);
                    wGraphics.DrawLine(Pens.Red,
                         mImage.Width / 2, mImage.Height / 2 - 10,
                         mImage.Width / 2, mImage.Height / 2 + 10);

                    wGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
                }
            }
            // 描いたdxfブロック
            else
            {
                // Fits the data into pWidth × pHeight. The scale comes from the data's larger
                // dimension, shrinking data that overflows and enlarging smaller data.
                float wWidth = mMax.X - mMin.X;
                float wHeight = mMax.Y - mMin.Y;

                // Both branches pick the scale from the data's larger side. They differ only in
                // the 2× cap, which applies when the data already fits.
                if (pWidth < wWidth || pHeight < wHeight)
                {
                    if (wHeight < wWidth)
                    {
                        wDspRatio = pWidth / wWidth;
                    }
                    else
                    {
                        wDspRatio = pHeight / wHeight;
                    }
                }
                else
                {
                    if (wHeight < wWidth)
                    {
                        wDspRatio = pWidth / wWidth;
                    }
                    else
                    {
                        wDspRatio = pHeight / wHeight;
                    }

                    // Enlargement is capped at 2. For example, data 10 wide in a 70-wide box would
                    // give 7 and is limited to 2.
                    if (2 < wDspRatio)
                    {
                        wDspRatio = 2;
                    }
                }

                // Leaves 10% of the fitted size as margin. Example: data 100 × 50 in a 70 × 70 box
                // gives 70 / 100 = 0.7, then 0.63, so the drawing is 63 × 31.5.
                wDspRatio *= 0.9F;

                wWidth *= wDspRatio;
                wHeight *= wDspRatio;

                // Zero-extent data, such as a single point or a purely horizontal or vertical
                // line, would give a zero-sized temporary bitmap, so each extent is raised to at
                // least 1.
                if (wWidth <= 0)
                {
                    wWidth = 1;
                }
                if (wHeight <= 0)
                {
                    wHeight = 1;
                }

                if (0.0F != wWidth && 0.0F != wHeight)
                {
                    // Entities are first drawn into a temporary bitmap 5 larger than the scaled
                    // data and then copied, centered, into mImage. The using block disposes the
                    // temporary bitmap afterwards.
                    using (Bitmap wTemp = DxfBitmap.GetBitmap(wWidth+5, wHeight+5))
                    {
                        // mImage is reused and cleared when its size already matches the request;
                        // otherwise it is disposed and replaced. Repeated redraws at one size
                        // therefore keep the same bitmap.
                        if (null == this.mImage ||
                            pWidth != this.mImage.Width ||
                            pHeight != this.mImage.Height)
                        {
                            if (!(null == this.mImage))
                            {
                                this.mImage.Dispose();
                            }

                            this.mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
                        }
                        else
                        {
                            using (Graphics wGraphics = System.Drawing.Graphics.FromImage(mImage))
                            {
                                wGraphics.Clear(Color.Transparent);
                            }
                        }

                        // Shifts the origin so the data center lands in the middle of the
                        // temporary bitmap; Y is added because data Y is flipped on screen.
                        // Example: center (4,4), ratio 0.63 and a 68-wide temporary bitmap give
                        // origin X = 34 − 2.52 = 31.48.
                        wCenter.X = wTemp.Width / 2 - mCenter.X * wDspRatio;       /* ブロックのデータ中心位置計算 */
                        wCenter.Y = wTemp.Height / 2 + mCenter.Y * wDspRatio;

                        using (Graphics wGraphics = Graphics.FromImage(wTemp))
                        {
                            drawBlockImage(wGraphics, wCenter, wDspRatio, DrawColor.Normal);
                        }

                        using (Graphics wGraphics = Graphics.FromImage(mImage))
                        {
                            // Centers the temporary bitmap inside the block. A 70-wide block and a
                            // 68-wide temporary bitmap give an offset of 1.
                            float wDrawX = (pWidth - wTemp.Width) / 2;
                            float wDrawY = (pHeight - wTemp.Height) / 2;

                            wGraphics.DrawImage(wTemp, wDrawX, wDrawY, wTemp.Width, wTemp.Height);
                            wGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));

                            Font font = new Font("MS UI Gothic", 10, FontStyle.Bold);
                            // Prints the block's order number in bold red at the top-left corner,
                            // over the drawing.
                            wGraphics.DrawString(mNumber.ToString(), font, Brushes.Red, 2, 2);
                            font.Dispose();
                        }
                    }
                }
                else
                {
                    if (null == this.mImage ||
                          pWidth != this.mImage.Width ||
                          pHeight != this.mImage.Height)
                    {
                        if (!(null == this.mImage))
                        {
                            this.mImage.Dispose();
                        }
                        this.mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
                    }

                    using (Graphics wGraphics = Graphics.FromImage(mImage))
                    {
                        Font font = new Font("MS UI Gothic", 5);
                        wGraphics.DrawString("NO IMAGE", font, Brushes.Red, 0, 0);
                        font.Dispose();

                        wGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
                    }
                }

                // 選択状態
                if (mIsSelected)
                {
                    // A selected block gets a 2-pixel red frame. The frame is sized from the
                    // control's Width and Height rather than the bitmap's.
                    using (Graphics wGraphics = Graphics.FromImage(mImage))
                    {
                        Pen wPen = new Pen(Color.Red, 2F);

                        wGraphics.DrawRectangle(wPen,
                          new Rectangle(1, 1, this.Width - 2, this.Height-2));
                        wPen.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 各データからブロック表示画像を作成する(表示倍率によって、画像のブロックサイズが決められる)
        /// </summary>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        /// <param name="pDspRatio">表示倍率</param>
        public void DrawBlockImage(float pWidth, float pHeight,float pDspRatio,DrawColor pColor)
        {
            PointF wCenter = new PointF();
            float wWidth = 0.0F;
            float wHeight = 0.0F;

            // Unlike the fitting overload, this one uses the caller's pDspRatio directly and draws
            // the data at that scale around the bitmap's center, with no frame or number.
            wWidth = mMax.X - mMin.X;
            wHeight = mMax.Y - mMin.Y;

            if (wWidth <= 0)
            {
                wWidth = 1;
            }
            if (wHeight <= 0)
            {
                wHeight = 1;
            }

            if (0.0F != wWidth && 0.0F != wHeight)
            {
                wWidth += 10;
                wHeight += 10;

                if (null == this.mImage ||
                    pWidth != this.mImage.Width ||
                    pHeight != this.mImage.Height)
                {
                    if (!(null == this.mImage))
                    {
                        this.mImage.Dispose();
                    }

                    this.mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
                }

                // Places the data center at the bitmap center. With a 100 × 100 bitmap, center
                // (4,4) and ratio 2, the origin is at (42, 58).
                wCenter.X = pWidth / 2 - mCenter.X * pDspRatio;       /* ブロックのデータ中心位置計算 */
                wCenter.Y = pHeight / 2 + mCenter.Y * pDspRatio;

                using (Graphics wGraphics = Graphics.FromImage(mImage))
                {
                    // Clears the bitmap on every call, so shrinking or moving data leaves no old
                    // pixels behind.
                    wGraphics.Clear(Color.Transparent);

                    // The entity color follows the block's own selection flag. pColor is read only
                    // in the else branch below.
                    if (mIsSelected)
                    {
                        drawBlockImage(wGraphics, wCenter, pDspRatio, DrawColor.Selected);
                    }
                    else
                    {
                        drawBlockImage(wGraphics, wCenter, pDspRatio, DrawColor.Normal);
                    }
                }
            }
            else
            {
                if (null == this.mImage ||
                      pWidth != this.mImage.Width ||
                      pHeight != this.mImage.Height)
                {
                    if (!(null == this.mImage))
                    {
                        this.mImage.Dispose();
                    }
                    this.mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
                }

                if (DrawColor.BackImage == pColor)
                {
                    using (Graphics wGraphics = Graphics.FromImage(mImage))
                    {
                        Font font = new Font("MS UI Gothic", 5);
                        wGraphics.DrawString("NO IMAGE", font, Brushes.Red, 0, 0);
                        font.Dispose();

                        wGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
                    }
                }
            }
        }

        /// <summary>
        /// 各データからブロック表示画像を作成する
        /// </summary>
        /// <param name="pImage">ブロック表示画像</param>
        /// <param name="pCenter">ブロックの中心位置</param>
        /// <param name="pDspRatio">表示倍率</param>
        public void DrawBlockImage(Bitmap pImage, PointF pCenter, float pDspRatio)
        {
            // 図を描く準備
            using (Graphics wGraphics = Graphics.FromImage(pImage))
            {
                // 図のDXFの描写
                drawBlockImage(wGraphics, pCenter, pDspRatio, DrawColor.BackImage);
            }
        }

        /// <summary>
        /// 同封ブロックのクローンを作る。
        /// </summary>
        /// <param name="pWidth">ブロック幅</param>
        /// <param name="pHeight">ブロック高さ</param>
        /// <param name="pIDCopy">IDをコピーするフラグ</param>
        /// <returns>ブロックのクローン体</returns>
        public Block Clone(int pWidth, int pHeight, bool pIDCopy)
        {
            DxfBase data = null;
            Block wRetObj;

            // 初期ブロックの場合
            if (IDMaker.GetOrgID() == this.mID)
            {
                // The placeholder block is rebuilt with the parameterless constructor, so pWidth
                // and pHeight affect only data blocks.
                wRetObj = new Block();
            }
            else
            {
                wRetObj = new Block(pWidth, pHeight, this.mNumber);
            }

            if (pIDCopy)
            {
                // With pIDCopy set, the clone shares this block's ID. Otherwise it keeps the ID
                // its constructor assigned.
                wRetObj.mID = this.mID;
            }

            // Location is copied. Selection, InitLocat, Layer and the cached image are not, and
            // StartPosition is rebuilt by AddData from the first cloned entity.
            wRetObj.Location = new Point(this.Location.X, this.Location.Y);

            foreach (DxfBase wData in this.mData)
            {
                // Entity types are matched by exact runtime type name. Each copy is built by
                // passing the original's getter values to that type's constructor.
                if (typeof(Arc).Name == wData.GetType().Name)
                {
                    Arc wArc = (Arc)wData;

                    data = new Arc(wArc.Center, wArc.Radius, wArc.BeginAngle, wArc.FinishAngle, wData.Layer);
                }
                else if (typeof(Dot).Name == wData.GetType().Name)
                {
                    Dot wDot = (Dot)wData;

                    data = new Dot(wDot.Point, wData.Layer);
                }
                else if (typeof(Ellipse).Name == wData.GetType().Name)
                {
                    Ellipse wEllipse = (Ellipse)wData;

                    data = new Ellipse(
                        wEllipse.Center, wEllipse.EndPoint, wEllipse.Ratio,
                        wEllipse.BeginParam, wEllipse.FinishParam, wEllipse.Division, wData.Layer);
                }
                else if (typeof(Line).Name == wData.GetType().Name)
                {
                    Line wLine = (Line)wData;

                    data = new Line(wLine.First,wLine.Last,wData.Layer);
                }
                else if (typeof(LWPolyline).Name == wData.GetType().Name)
                {
                    LWPolyline wPolyline = (LWPolyline)wData;

                    List<Vertex> wVertexes = new List<Vertex>();

                    foreach (Vertex wVertex in wPolyline.Vertexes)
                    {
                        // Polyline vertices are rebuilt around new DxfPoint objects, so the copy's
                        // vertex list does not share point objects with the original.
                        wVertexes.Add(new Vertex(new DxfPoint(wVertex.Point.X, wVertex.Point.Y), wVertex.Bulging, wVertex.VertexFlag));
                    }

                    data = new LWPolyline(wPolyline.VertexNum, wPolyline.IsClosed, wVertexes, wData.Layer);
                }
                else if (typeof(Polyline).Name == wData.GetType().Name)
                {
                    Polyline wPolyline = (Polyline)wData;

                    List<Vertex> wVertexes = new List<Vertex>();

                    foreach (Vertex wVertex in wPolyline.Vertexes)
                    {
                        wVertexes.Add(new Vertex(new DxfPoint(wVertex.Point.X, wVertex.Point.Y), wVertex.Bulging, wVertex.VertexFlag));
                    }

                    data = new Polyline(wPolyline.PolylineFlag, wVertexes, wData.Layer);
                }
                else if (typeof(Spline).Name == wData.GetType().Name)
                {
                    Spline wSpline = (Spline)wData;

                    List<float> wKnotVector = new List<float>();

                    // Knots, control points and fit points are each copied into new lists before
                    // the Spline is constructed.
                    foreach (float wKnot in wSpline.KnotVector)
                    {
                        float wVector = wKnot;

                        wKnotVector.Add(wVector);
                    }

                    List<DxfPoint> wControlPoint = new List<DxfPoint>();

                    foreach (DxfPoint wControl in wSpline.ControlPoint)
                    {
                        wControlPoint.Add(new DxfPoint(wControl.X, wControl.Y));
                    }

                    List<DxfPoint> wFitPoint = new List<DxfPoint>();

                    foreach (DxfPoint wFit in wSpline.FitPoint)
                    {
                        wFitPoint.Add(new DxfPoint(wFit.X, wFit.Y));
                    }

                    data = new Spline(
                        wSpline.SplineFlag, wSpline.KnotVectorNum, wSpline.ControlPointNum,
                        wSpline.FitPointNum, wKnotVector, wControlPoint, wFitPoint, wSpline.Division, wData.Layer);
                }

                // IsReversal is not a constructor argument, so it is copied afterwards. It must be
                // copied before AddData, because AddData reads Starting, which depends on it, for
                // StartPosition.
                data.IsReversal = wData.IsReversal;

                wRetObj.AddData(data);
            }
            return wRetObj;
        }
        //--------------------------------------
        // 　○メンバ変数
        //--------------------------------------
        /// <summary>
        /// 画像情報を取得
        /// </summary>
        public Bitmap Image
        {
            // Returns the cached bitmap itself. A later DrawBlockImage call that needs a different
            // size disposes it and replaces it.
            get { return mImage; }
        }

        /// <summary>
        /// 含まれるデータを取得
        /// </summary>
        public List<DxfBase> Data
        {
            // Returns the live list. Entities added through it bypass AddData and leave Min, Max,
            // Center and StartPosition unchanged.
            get { return mData; }
        }

        /// <summary>
        /// レイヤ情報を取得,設定
        /// </summary>
        public string Layer
        {
            get { return mLayer; }
            set { this.mLayer = value; }
        }

        /// <summary>
        /// 最大座標を取得
        /// </summary>
        public DxfPoint Max
        {
            get { return mMax; }
        }

        /// <summary>
        /// 最小座標を取得
        /// </summary>
        public DxfPoint Min
        {
            get { return mMin; }
        }

        /// <summary>
        /// 中央座標値を取得
        /// </summary>
        public DxfPoint Center
        {
            get { return mCenter; }
        }

        /// <summary>
        /// 選択状態を取得,設定
        /// </summary>
        public bool IsSelected
        {
            // The flag is read only when a DrawBlockImage overload renders, so a change shows
            // after the next render.
            get { return mIsSelected; }
            set { mIsSelected = value; }
        }

        /// <summary>
        /// 固有IDを取得
        /// </summary>
        public int ID
        {
            get { return mID; }
        }

        public Point InitLocat
        {
            get
            {
                return mInitLocat;
            }
            set
            {
                mInitLocat = value;
            }
        }

        /// <summary>
        /// AddData sets this from the first entity's Starting, and callers may overwrite it. Clone
        /// takes the value from the first cloned entity, not from this field.
        /// </summary>
        public DxfPoint StartPosition
        {
            get { return mStartPosition; }
            set { mStartPosition = value; }
        }

        public bool IsDispCode
        {
            set { mIsDispCode = value; }
        }

        public int Number
        {
            get { return mNumber; }
        }

        //--------------------------------------
        // 　●オーバーライド
        //--------------------------------------
        /// <summary>
        /// Paintイベントの呼び出しを行う
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics graphics = e.Graphics;

            // Draws the cached bitmap unscaled at the top-left. mImage is null until a
            // DrawBlockImage overload has run, so one of them must be called before the control
            // paints.
            graphics.DrawImage(mImage, 0, 0);
        }

        //--------------------------------------
        // 　●メソッド
        //--------------------------------------
        /// <summary>
        /// コントロールのサイズが変更された際の処理を行う
        /// </summary>
        /// <param name="sender">コントロール</param>
        /// <param name="e">変わったイベント情報</param>
        void sizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 位置情報が変えられた時の処理を行う
        /// </summary>
        /// <param name="sender">コントロール</param>
        /// <param name="e">変わったイベント情報</param>
        void locationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 自分のコントローラにイベントを追加する
        /// </summary>
        private void addUserEvent()
        {
        }

        /// <summary>
        /// ブロック中のDXFデータを描く
        /// </summary>
        /// <param name="pGraphics">描画に使用するI/Oのグラフィック</param>
        /// <param name="pCenter">ブロックの中心位置</param>
        /// <param name="pDspRatio">表示倍率</param>
        private void drawBlockImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor)
        {
            // Dxfデータを含める
            foreach (DxfBase wData in mData)
            {
                // Each entity draws itself with the shared origin, scale and color, in the order
                // it was added.
                wData.DrawImage(pGraphics, pCenter, pDspRatio, pColor);
            }
        }
    }
}
