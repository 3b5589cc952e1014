/*
 * Holds one circular arc (center, radius, begin and finish angles in degrees, with 360 as a full
 * turn) and derives from it the points the rest of the program uses: the start point, two guide
 * points on the curve, the inherited start and end positions, and a bounding box. The constructor
 * sorts the input into a full circle, a zero-sweep arc or an ordinary arc, fills the guide points
 * for that case, sets the layer, and only then calls makeMinMax, which reads the stored fields.
 * DrawImage maps the arc into screen space with Y flipped and hands it to GDI+. If that call
 * throws, it draws two straight segments through the guide points instead.
 */
using System;
using System.Drawing;

namespace TELRAVIO.Data.Dxf
{
    /// <summary>
    /// Angles run counterclockwise from the +X axis in data space, where Y grows upward. mBegin,
    /// mInput1 and mInput2 hold absolute data coordinates, not offsets from the center.
    /// </summary>
    class Arc : DxfBase, IGetData
    {
        //**************************************
        // 　●フィールド
        //**************************************
        /// <summary>
        /// 中心点
        /// </summary>
        private DxfPoint mCenter;

        /// <summary>
        /// 半径
        /// </summary>
        private float mRadius;

        /// <summary>
        /// 開始角度
        /// </summary>
        private float mBeginAngle;

        /// <summary>
        /// 終了角度
        /// </summary>
        private float mFinishAngle;

        /// <summary>
        /// 始点座標
        /// </summary>
        private DxfPoint mBegin;

        /// <summary>
        /// 指示線の座標1
        /// </summary>
        private DxfPoint mInput1;

        /// <summary>
        /// 指示線の座標2
        /// </summary>
        private DxfPoint mInput2;

        //**************************************
        // 　●メソッド
        //**************************************
        //--------------------------------------
        // 　○コンストラクタ
        //--------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pCenter">中心位置</param>
        /// <param name="pRadius">半径</param>
        /// <param name="pBeginAngle">開始位置</param>
        /// <param name="pFinishAngle">終了位置</param>
        /// <param name="pLayer">レイヤ情報</param>
        public Arc(DxfPoint pCenter, float pRadius, float pBeginAngle, float pFinishAngle, string pLayer)
        {
            mCenter = pCenter;
            mRadius = pRadius;
            mBeginAngle = pBeginAngle;
            mFinishAngle = pFinishAngle;

            // The start point is the center plus one radius along the begin angle. For example,
            // center (10,0), radius 5 and begin 90 give (10,5), up to float rounding.
            mBegin = new DxfPoint(
                (float)(Math.Cos(Unit.Radians(pBeginAngle)) * pRadius) + pCenter.X,
                (float)(Math.Sin(Unit.Radians(pBeginAngle)) * pRadius) + pCenter.Y);

            //円
            if (0.0F == pBeginAngle && 360.0F == pFinishAngle)
            {
                // Full-circle case, only for exactly 0 to 360. The guide points sit at 90° and
                // 270°, so the begin point, input1 and input2 are spread around the circle, and
                // start and end coincide at the 0° point.
                mInput1 = new DxfPoint(
                    (float)(Math.Cos(Unit.Radians(90F)) * pRadius) + pCenter.X,
                    (float)(Math.Sin(Unit.Radians(90F)) * pRadius) + pCenter.Y);

                mInput2 = new DxfPoint(
                    (float)(Math.Cos(Unit.Radians(270.0F)) * pRadius) + pCenter.X,
                    (float)(Math.Sin(Unit.Radians(270.0F)) * pRadius) + pCenter.Y);

                // Start and end each get a new DxfPoint built from mBegin's coordinates rather
                // than sharing the mBegin object.
                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                mEnding = new DxfPoint(mBegin.X, mBegin.Y);
            }
            //点
            else if (pBeginAngle == pFinishAngle)
            {
                // Zero-sweep case, where begin equals finish (for example 45 and 45). The guide
                // points lie 90° and 180° past the begin angle, and start and end both stay at the
                // begin point. DrawImage and makeMinMax also treat this case as a full circle.
                mInput1 = new DxfPoint(
                    (float)(Math.Cos(Unit.Radians(pBeginAngle + 90F)) * pRadius) + pCenter.X,
                    (float)(Math.Sin(Unit.Radians(pBeginAngle + 90F)) * pRadius) + pCenter.Y);

                mInput2 = new DxfPoint(
                    (float)(Math.Cos(Unit.Radians(pBeginAngle + 180.0F)) * pRadius) + pCenter.X,
                    (float)(Math.Sin(Unit.Radians(pBeginAngle + 180.0F)) * pRadius) + pCenter.Y);

                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                mEnding = new DxfPoint(mBegin.X, mBegin.Y);
            }
            //円弧
            else
            {
                // Ordinary arc that does not pass 0°. input1 is the midpoint of the sweep and
                // input2 the finish point; for example, begin 30 and finish 90 put input1 at 60°
                // and input2 at 90°.
                if (mBeginAngle < mFinishAngle)
                {
                    mInput1 = new DxfPoint(
                        (float)(Math.Cos(Unit.Radians(pBeginAngle + (pFinishAngle - pBeginAngle) / 2)) * pRadius) + pCenter.X,
                        (float)(Math.Sin(Unit.Radians(pBeginAngle + (pFinishAngle - pBeginAngle) / 2)) * pRadius) + pCenter.Y);
                    mInput2 = new DxfPoint(
                        (float)(Math.Cos(Unit.Radians(pFinishAngle)) * pRadius) + pCenter.X,
                        (float)(Math.Sin(Unit.Radians(pFinishAngle)) * pRadius) + pCenter.Y);
                }
                else
                {
                    // Wrapping arc, where finish is below begin. Adding 360 to the finish keeps
                    // the sweep counterclockwise through 0°. Example: begin 300 and finish 60 give
                    // a sweep of 120, input1 at 300 + 60 = 360° (the 0° point) and input2 at 420°,
                    // the same point as 60°.
                    mInput1 = new DxfPoint(
                        (float)(Math.Cos(Unit.Radians(pBeginAngle + (pFinishAngle + 360.0F - pBeginAngle) / 2)) * pRadius) + pCenter.X,
                        (float)(Math.Sin(Unit.Radians(pBeginAngle + (pFinishAngle + 360.0F - pBeginAngle) / 2)) * pRadius) + pCenter.Y);
                    mInput2 = new DxfPoint(
                        (float)(Math.Cos(Unit.Radians(pFinishAngle + 360.0F)) * pRadius) + pCenter.X,
                        (float)(Math.Sin(Unit.Radians(pFinishAngle + 360.0F)) * pRadius) + pCenter.Y);
                }

                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                // Only in this branch does the end differ from the start; it is the finish point
                // already computed into mInput2.
                mEnding = new DxfPoint(mInput2.X, mInput2.Y);
            }

            // The layer and all four geometry fields must be assigned before makeMinMax runs,
            // because it reads mCenter, mRadius and both angles.
            mLayer = pLayer;

            //最小最大を算出
            makeMinMax();
        }

        //--------------------------------------
        // 　○メソッド
        //--------------------------------------
        /// <summary>
        /// PictureBoxにDXFの一つのデータを描く
        /// </summary>
        /// <param name="pGraphics">描画に使用するI/Oのグラフィック</param>
        /// <param name="pCenter">ブロックの中心位置</param>
        /// <param name="pDspRatio">表示倍率</param>
        public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor)
        {
            RectangleF wRectangleF;

            // pCenter is the screen position of the data origin. Data X is added to it and data Y
            // subtracted from it, because screen Y grows downward.
            PointF nPoint = new PointF(pCenter.X, pCenter.Y);

            nPoint.X = nPoint.X + mCenter.X * pDspRatio;
            nPoint.Y = nPoint.Y - mCenter.Y * pDspRatio;

            // Stepping one radius left and up from the arc center gives the top-left corner of the
            // square that DrawArc takes as its ellipse bounds.
            nPoint.X = nPoint.X - mRadius * pDspRatio;
            nPoint.Y = nPoint.Y - mRadius * pDspRatio;

            SizeF size = new SizeF((float)(mRadius * 2.0F * pDspRatio), (float)(mRadius * 2.0F * pDspRatio));
            float beginAngle = 0.0F;
            float finishAngle = 0.0F;

            wRectangleF = new RectangleF(nPoint, size);

            // GDI+ sweeps clockwise on screen, which is counterclockwise in the flipped data
            // space. Drawing therefore starts at the mirrored finish angle (360 − finish) and
            // sweeps the arc's length. Example: begin 30 and finish 90 give start 270 and sweep
            // 60, while a full circle 0 to 360 gives start 0 and sweep 360.
            if (mBeginAngle < mFinishAngle)
            {
                beginAngle = 360.0F - mFinishAngle;
                finishAngle = mFinishAngle - mBeginAngle;
            }
            else if (mBeginAngle == mFinishAngle)
            {
                // Zero-sweep arcs are drawn as a complete 360° circle starting at the begin angle.
                beginAngle = mBeginAngle;
                finishAngle = 360.0F;
            }
            else
            {
                // Wrap case: begin 300 and finish 60 give start 360 − 60 = 300 and sweep 360 + 60
                // − 300 = 120.
                beginAngle = 360.0F - mFinishAngle;
                finishAngle = 360.0F + mFinishAngle - mBeginAngle;
            }

            // A zero radius or a zero display ratio gives an empty rectangle, and then nothing is
            // drawn.
            if ((0.0F < wRectangleF.Width) && (0.0F < wRectangleF.Height))
            {
                try
                {
                    pGraphics.DrawArc(getDrawPen(pColor), wRectangleF, beginAngle, finishAngle);
                }
                catch
                {
                    // If DrawArc throws, the arc is approximated by two straight segments, begin
                    // point to input1 and input1 to input2, using the same origin shift and Y flip
                    // as above.
                    pGraphics.DrawLine(
                        getDrawPen(pColor),
                        pCenter.X + mBegin.X * pDspRatio, pCenter.Y - mBegin.Y * pDspRatio,
                        pCenter.X + mInput1.X * pDspRatio, pCenter.Y - mInput1.Y * pDspRatio);

                    pGraphics.DrawLine(
                        getDrawPen(pColor),
                        pCenter.X + mInput1.X * pDspRatio, pCenter.Y - mInput1.Y * pDspRatio,
                        pCenter.X + mInput2.X * pDspRatio, pCenter.Y - mInput2.Y * pDspRatio);
                }
            }
        }

        //--------------------------------------
        // 　○メンバ変数
        //--------------------------------------
        /// <summary>
        /// 中心を取得
        /// </summary>
        public DxfPoint Center
        {
            get { return mCenter; }
        }

        /// <summary>
        /// 半径を取得
        /// </summary>
        public float Radius
        {
            get { return mRadius; }
        }

        /// <summary>
        /// 開始位置を取得
        /// </summary>
        public float BeginAngle
        {
            get { return mBeginAngle; }
        }

        /// <summary>
        /// 終了位置を取得
        /// </summary>
        public float FinishAngle
        {
            get { return mFinishAngle; }
        }

        //--------------------------------------
        // 　●オーバーライド元
        //--------------------------------------
        /// <summary>
        /// 最小値と最大値を算出する
        /// </summary>
        protected override void makeMinMax()
        {
            // Full circles and zero-sweep arcs use the circle's bounding square, center ± radius
            // on both axes, with no sampling.
            if ((0.0F == mBeginAngle && 360.0F == mFinishAngle) || mBeginAngle == mFinishAngle)
            {
                mMin = new DxfPoint(mCenter.X - mRadius, mCenter.Y - mRadius);
                mMax = new DxfPoint(mCenter.X + mRadius, mCenter.Y + mRadius);
            }
            else
            {
                // Both extremes start at the begin point, so an arc shorter than one sampling step
                // still gets a valid box.
                float wMinPointX = (float)(Math.Cos(Unit.Radians(mBeginAngle)) * mRadius) + mCenter.X;
                float wMinPointY = (float)(Math.Sin(Unit.Radians(mBeginAngle)) * mRadius) + mCenter.Y;
                float wMaxPointX = wMinPointX;
                float wMaxPointY = wMinPointY;

                float wPointX = 0.0F;
                float wPointY = 0.0F;

                float firstCalculationAngle = mBeginAngle;
                // An arc whose finish is below its begin is unwrapped by adding 360, so begin 300
                // and finish 60 are sampled from 300 to 420.
                float lastCalculationAngle = mFinishAngle < mBeginAngle ? mFinishAngle + 360.0F : mFinishAngle;

                // Samples every 1° and runs one step past the end, where Math.Min clamps the last
                // sample onto the exact finish angle so the end point is always included. Example:
                // begin 10 and finish 12.5 sample 10, 11, 12 and then 12.5 in place of 13.
                // Extremes that fall between samples are approximated to within one degree of arc.
                for (float angle = firstCalculationAngle; angle < lastCalculationAngle + 1.0F; angle += 1.0F)
                {
                    wPointX = (float)(Math.Cos(Unit.Radians(Math.Min(angle, lastCalculationAngle))) * mRadius) + mCenter.X;
                    wPointY = (float)(Math.Sin(Unit.Radians(Math.Min(angle, lastCalculationAngle))) * mRadius) + mCenter.Y;

                    wMinPointX = wPointX < wMinPointX ? wPointX : wMinPointX;
                    wMinPointY = wPointY < wMinPointY ? wPointY : wMinPointY;
                    wMaxPointX = wMaxPointX < wPointX ? wPointX : wMaxPointX;
                    wMaxPointY = wMaxPointY < wPointY ? wPointY : wMaxPointY;
                }

                mMin = new DxfPoint(wMinPointX, wMinPointY);
                mMax = new DxfPoint(wMaxPointX, wMaxPointY);
            }
        }
    }
}
