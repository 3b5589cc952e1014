/*
 * Abstract base for DXF entities. It stores the start and end points, layer name and bounding box,
 * which the base constructor leaves null for subclasses to set. When IsReversal is set, Starting
 * and Ending swap, so callers can walk an entity backwards. Subclasses implement DrawImage and
 * makeMinMax and can use three bulge helpers, which turn a polyline bulge into an arc's apex
 * point, center or radius. checkTurn compares two consecutive direction vectors, and getDrawPen
 * and getDrawBrush map a DrawColor to drawing tools.
 */
using System;
using System.Drawing;

namespace TELRAVIO.Data.Dxf
{
    /// <summary>
    /// DXFデータの基本クラス
    /// </summary>
    public abstract class DxfBase
    {
        /// <summary>
        /// 刺繍生成のための刺繍間隔
        /// </summary>
        public const int FEED_STICH = 120;       // 刺繍送り量

        /// <summary> 
        /// 開始位置
        /// </summary>
        protected DxfPoint mStarting;

        /// <summary> 
        /// 終了位置
        /// </summary>
        protected DxfPoint mEnding;

        /// <summary> 
        /// 反転しているか
        /// </summary>
        protected bool mIsReversal;

        /// <summary> 
        /// レイヤ情報
        /// </summary>
        protected string mLayer;

        /// <summary> 
        /// データの最大座標
        /// </summary>
        protected DxfPoint mMax;

        /// <summary> 
        /// データの最小座標
        /// </summary>
        protected DxfPoint mMin;

        /// <summary>
        /// 刺繍データへの変換時の細かさ
        /// </summary>
        protected int STICH_RATIO = 10;

        /// <summary>
        /// 値の丸め込み用
        /// </summary>
        protected int INPUT_MAX = 299;

        /// <summary>
        /// 読込時の膨らみの最小値
        /// </summary>
        protected float BULGING_MIN = 0.1F;

        /// <summary>
        /// 移動距離が最大値を超過していないかを確認する値
        /// </summary>
        private int MaxMoveValue = 20000;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DxfBase()
        {
            // All points start null, so a subclass that never sets them leaves Starting, Ending,
            // Min and Max null, and Block.AddData reads those properties.
            mStarting = null;
            mEnding = null;
            mIsReversal = false;
            mLayer = "";
            mMax = null;
            mMin = null;
        }

        #region メンバ
        /// <summary>
        /// 始点の座標値
        /// </summary>
        public DxfPoint Starting
        {
            get
            {
                // With IsReversal set, Starting and Ending trade values, while the stored fields
                // themselves stay unchanged.
                if (!mIsReversal)
                {
                    return mStarting;
                }
                else
                {
                    return mEnding;
                }
            }
        }

        /// <summary>
        /// 終点の座標値
        /// </summary>
        public DxfPoint Ending
        {
            get
            {
                if (!mIsReversal)
                {
                    return mEnding;
                }
                else
                {
                    return mStarting;
                }
            }
        }

        /// <summary>
        /// 指示線の方向を取得, 設定
        /// </summary>
        public bool IsReversal
        {
            get { return mIsReversal; }
            set { mIsReversal = value; }
        }

        /// <summary>
        /// レイヤ情報を取得
        /// </summary>
        public string Layer
        {
            get { return mLayer; }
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
        #endregion

        /// <summary>
        /// 値が異常だった場合に呼び出される
        /// </summary>
        protected void DataError()
        {
            // Throws an ApplicationException with a fixed message; it never returns normally.
            throw new ApplicationException("Move Value is Zero");
        }

        /// <summary>
        /// bulging値から膨らみ部分の座標を計算する用のCenter座標を求める
        /// </summary>
        /// <param name="after">終点座標</param>
        /// <param name="before">始点座標</param>
        /// <param name="bulging">膨らみの値</param>
        /// <returns>膨らみの座標を返す</returns>
        protected DxfPoint makeArcVertex(DxfPoint after, DxfPoint before, double bulging)
        {
            DxfPoint Center = new DxfPoint();
            DxfPoint wVector = new DxfPoint();
            DxfPoint Vertex = new DxfPoint();

            double theta = 0;
            double halfChord = 0;
            double r = 0;
            double wR = 0;
            double wB = 0;
            double wS = 0;
            double wT = 0;

            // A DXF bulge is the tangent of a quarter of the arc's included angle, so theta is
            // that angle, signed. Positive bulges run counterclockwise from before to after.
            theta = 4.0F * Math.Atan(bulging);              // 中心角を計算
            wS = (after.X - before.X);
            wT = (after.Y - before.Y);
            halfChord = Math.Sqrt(wS * wS + wT * wT) / 2.0F;    // 弦の長さを計算
            // Computes the radius from the half chord and half the included angle. A bulge of 0
            // makes the sine 0 and the radius infinite, and it also makes bulging / |bulging|
            // undefined below, so straight segments must not reach this helper.
            r = Math.Abs(halfChord / Math.Sin(theta / 2.0F));  // 半径を求める

            Center.X = (after.X + before.X) / 2;
            Center.Y = (after.Y + before.Y) / 2;            // 弦の中点座標を求める

            // wR is the distance from the chord midpoint to the arc center. wB is the sagitta, the
            // height of the minor arc above the chord.
            wR = Math.Sqrt(r * r - halfChord * halfChord);
            wB = r - wR;

            // This is the half-chord vector from before to the midpoint. Its length is halfChord,
            // so dividing its perpendicular by halfChord gives a unit direction.
            wVector.X = Center.X - before.X;
            wVector.Y = Center.Y - before.Y;

            // The apex is the midpoint plus that vector turned 90° toward the bulge side and
            // scaled by the sagitta. Arcs over 180° use 2r − wB, the height of the major arc.
            // Example: before (0,0), after (2,0) and bulge 1 give theta π, r 1, wR 0, wB 1 and
            // apex (1,−1).
            if (Math.Abs(theta) <= Math.PI)
            {
                Vertex.X = (float)(wB / halfChord * (bulging / Math.Abs(bulging) * wVector.Y));
                Vertex.Y = (float)(wB / halfChord * (-bulging / Math.Abs(bulging) * wVector.X));
            }
            else
            {
                Vertex.X = (float)((2.0F * r - wB) / halfChord * (bulging / Math.Abs(bulging) * wVector.Y));
                Vertex.Y = (float)((2.0F * r - wB) / halfChord * (-bulging / Math.Abs(bulging) * wVector.X));
            }

            return new DxfPoint() { X = Center.X + Vertex.X, Y = Center.Y + Vertex.Y };
        }

        /// <summary>
        /// bulging値から円弧の中心座標を計算する
        /// </summary>
        /// <param name="after">終点座標</param>
        /// <param name="before">始点座標</param>
        /// <param name="bulging">膨らみの値</param>
        /// <returns>円弧の中心座標を返す</returns>
        protected DxfPoint makeArcCenter(DxfPoint after, DxfPoint before, double bulging)
        {
            DxfPoint Center = new DxfPoint();
            DxfPoint wVector = new DxfPoint();
            DxfPoint xVertex = new DxfPoint();

            double theta = 0;
            double halfChord = 0;
            double r = 0;
            double wR = 0;
            double wB = 0;
            double wS = 0;
            double wT = 0;

            theta = 4.0F * Math.Atan(bulging);              // 中心角を計算
            wS = (after.X - before.X);
            wT = (after.Y - before.Y);
            halfChord = Math.Sqrt(wS * wS + wT * wT) / 2.0F;    // 弦の長さを計算
            r = Math.Abs(halfChord / Math.Sin(theta / 2.0F));  // 半径を求める

            Center.X = (after.X + before.X) / 2;
            Center.Y = (after.Y + before.Y) / 2;            // 弦の中点座標を求める

            wR = Math.Sqrt(r * r - halfChord * halfChord);
            wB = r - wR;

            wVector.X = Center.X - before.X;
            wVector.Y = Center.Y - before.Y;

            // For arcs up to 180°, the center lies wR from the chord midpoint on the side opposite
            // the apex; for larger arcs it lies on the apex side. Example: bulge 0.5 on the chord
            // (0,0)-(2,0) gives theta ≈ 1.85, r 1.25, wR 0.75 and center (1, 0.75), 1.25 from the
            // apex (1,−0.5).
            if (Math.Abs(theta) <= Math.PI)
            {
                xVertex.X = (float)(wR / halfChord * (-bulging / Math.Abs(bulging) * wVector.Y));
                xVertex.Y = (float)(wR / halfChord * (bulging / Math.Abs(bulging) * wVector.X));
            }
            else
            {
                xVertex.X = (float)(wR / halfChord * (bulging / Math.Abs(bulging) * wVector.Y));
                xVertex.Y = (float)(wR / halfChord * (-bulging / Math.Abs(bulging) * wVector.X));
            }

            return new DxfPoint() { X = Center.X + xVertex.X, Y = Center.Y + xVertex.Y };
        }

        /// <summary>
        /// bulging値から円弧の半径を計算する
        /// </summary>
        /// <param name="after">終点座標</param>
        /// <param name="before">始点座標</param>
        /// <param name="bulging">膨らみの値</param>
        /// <returns>円弧の半径を返す</returns>
        protected float makeArcRadius(DxfPoint after, DxfPoint before, float bulging)
        {
            double theta = 0;
            double halfChord = 0;  // 弦の長さの半分
            float r = 0;

            double wS = 0;
            double wT = 0;

            theta = 4.0F * Math.Atan(bulging);              // 中心角を計算

            wS = (after.X - before.X);
            wT = (after.Y - before.Y);

            halfChord = Math.Sqrt(wS * wS + wT * wT) / 2.0F;    // 弦の長さを計算
            // Uses the same radius formula as the helpers above, with float input. A bulge of 0.5
            // on a chord of length 2 gives 1.25.
            r = (float)Math.Abs(halfChord / Math.Sin(theta / 2.0F));  // 半径を求める

            return r;
        }

        /// <summary>
        /// Vector同士の類似度合いから、直線を湾曲と取るか直線と取るかを判断する
        /// </summary>
        /// <param name="pMae">前のVectorの値</param>
        /// <param name="pUsr">最新のVertexの値</param>
        /// <returns>真で湾曲、偽で直線とする</returns>
        protected bool checkTurn(DxfPoint pMae, DxfPoint pUsr)
        {
            bool bRet;
            double x = 0;

            // mae and usr are the lengths of the two vectors, and mu is the length of their sum.
            // By the law of cosines, x is then the negative cosine of the angle between the
            // vectors.
            double mae = Math.Sqrt(Math.Pow(pMae.X, 2.0F) + Math.Pow(pMae.Y, 2.0F));
            double usr = Math.Sqrt(Math.Pow(pUsr.X, 2.0F) + Math.Pow(pUsr.Y, 2.0F));
            double mu = Math.Sqrt(Math.Pow((double)(pMae.X + pUsr.X), 2.0F) + Math.Pow((double)(pMae.Y + pUsr.Y), 2.0F));

            x = (mae * mae + usr * usr - mu * mu) / (2.0F * mae * usr);

            // A straight continuation gives x = −1 and counts as a straight line. For example,
            // (1,0) then (1,0) gives mu 2 and x −1, while (1,0) then (0,1) gives mu √2, x 0 and a
            // turn. A zero-length vector makes x NaN, which fails the comparison and returns
            // false.
            if (x >= -0.9659258262891)
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// 描画用のPenを取得する
        /// </summary>
        /// <returns>描画用のPen</returns>
        protected Pen getDrawPen(DrawColor pColor)
        {
            Pen pen;

            // Returns a new Pen on every call, and the caller owns it. Normal is white, BackImage
            // is gray, Selected is a 2-pixel custom color, and any other value gives black.
            switch (pColor)
            {
                default:
                    pen = new Pen(Color.Black);
                    break;
                case DrawColor.Normal:
                    pen = new Pen(Color.White, 1);
                    break;
                case DrawColor.BackImage:
                    pen = new Pen(Color.Gray, 1);
                    break;
                case DrawColor.Selected:
                    pen = new Pen(Color.FromArgb(0xFF, 0x00, 0xA2, 0xE8),2);
                    break;
            }
            return pen;
        }

        /// <summary>
        /// 描画用のBrushを取得する
        /// </summary>
        /// <returns>描画用のBrush</returns>
        protected Brush getDrawBrush(DrawColor pColor)
        {
            // Returns shared system brushes, so callers should not dispose them. Any value other
            // than the three listed gives black.
            Brush brush = Brushes.Black;

            switch (pColor)
            {
                case DrawColor.Normal:
                    brush = Brushes.Black;
                    break;
                case DrawColor.BackImage:
                    brush = Brushes.Gray;
                    break;
                case DrawColor.Selected:
                    brush = Brushes.Yellow;
                    break;
            }
            return brush;
        }

        /// <summary>
        /// PictureBoxにDXFの一つのデータを描く
        /// </summary>
        /// <param name="pGraphics">描画に使用するI/Oのグラフィック</param>
        /// <param name="pCenter">ブロックの中心位置</param>
        /// <param name="pDspRatio">表示倍率</param>
        public abstract void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor);

        /// <summary>
        /// 最小最大座標を計算する
        /// </summary>
        protected abstract void makeMinMax();
    }
}
