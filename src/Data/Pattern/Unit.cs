/*
 * Static helpers for angle maths and for scaling points and sizes between the internal unit and
 * drawing units. TELRAVIO.Data.Unit has the same constants and formulas and adds DXF conversions;
 * this class offers only internal-to-drawing conversions and one drawing-to-internal point
 * conversion.
 */
using System;

using TELRAVIO.Data.Dxf;

namespace TELRAVIO.Data.Pattern
{
    /// <summary>
    /// TELRAVIO内で使用される変換、各種計算コンポーネント
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// Internal values are divided by GardatiaRatioF and multiplied by DrawRatioF, so one
        /// internal unit is 0.4 drawing units.
        /// </summary>
        public const float DrawRatioF = 4.0f;
        public const float GardatiaRatioF = 10.0f;

        #region 計算式

        /// <summary>
        /// ラジアン変換
        /// (Degree -> Radian)
        /// </summary>
        /// <param name="pAngle">角度</param>
        public static float Radians(float pAngle)
        {
            // Example: 90 degrees gives PI/2, about 1.5708; the product is computed in double and
            // then narrowed to float.
            return (float)((Math.PI * pAngle) / 180);
        }

        /// <summary>
        /// 角度変換
        /// (Radian -> Degree)
        /// </summary>
        /// <param name="pRadian">ラジアン</param>
        /// <returns></returns>
        public static float Degrees(float pRadian)
        {
            return (float)((pRadian * 180.0f) / Math.PI);
        }

        /// <summary>
        /// 画像上、XY座標からアークタンジェントの値を取得
        /// </summary>
        /// <param name="pX">X軸位置</param>
        /// <param name="pY">Y軸位置</param>
        /// <returns>アークタンジェント(Radian)</returns>
        public static float Atan(float pX, float pY)
        {
            float x;
            float y;
            float lRetAngle;
            x = 0; y = 0;
            lRetAngle = 0;

            // Returns the angle of (pX, pY) in radians from 0 up to 2*PI, instead of the -PI to PI
            // range of Math.Atan2. Points on an axis are handled first so y / x below never
            // divides by zero, and the origin gives 0.
            if (0 == pX && 0 == pY)
            {
                lRetAngle = 0;
            }
            else if (0 < pX && 0 == pY)
            {
                lRetAngle = 0;
            }
            else if (0 == pX && 0 < pY)
            {
                lRetAngle = (float)(0.5f * Math.PI);
            }
            else if (pX < 0 && 0 == pY)
            {
                lRetAngle = (float)(1.0f * Math.PI);
            }
            else if (0 == pX && pY < 0)
            {
                lRetAngle = (float)(1.5f * Math.PI);
            }
            else
            {
                // The quadrant cases reuse the first-quadrant angle of the absolute values: (-1,
                // 1) gives PI - PI/4 = 3PI/4, (-1, -1) gives 5PI/4 and (1, -1) gives 7PI/4.
                x = Math.Abs(pX);
                y = Math.Abs(pY);
                if (0 < pX && 0 < pY)
                {
                    lRetAngle = (float)Math.Atan(y / x);
                }
                else if (pX < 0 && 0 < pY)
                {
                    lRetAngle = (float)(1.0f * Math.PI - Math.Atan(y / x));
                }
                else if (pX < 0 && pY < 0)
                {
                    lRetAngle = (float)(1.0f * Math.PI + Math.Atan(y / x));
                }
                else
                {
                    lRetAngle = (float)(2.0f * Math.PI - Math.Atan(y / x));
                }
            }
            return lRetAngle;
        }

        #endregion


        #region 内部単位

        /// <summary>
        /// PLK内部単位から画像表示単位へ
        /// </summary>
        /// <param name="pPoint"></param>
        /// <returns></returns>
        public static System.Drawing.PointF GARDATIAToDraw(System.Drawing.PointF pPoint)
        {
            System.Drawing.PointF lPoint = new System.Drawing.PointF();
            // Example: (100, 50) becomes (100 / 10 * 4, 50 / 10 * 4) = (40, 20).
            lPoint.X = pPoint.X / Unit.GardatiaRatioF * Unit.DrawRatioF;
            lPoint.Y = pPoint.Y / Unit.GardatiaRatioF * Unit.DrawRatioF;
            return lPoint;
        }
        /// <summary>
        /// PLK内部単位から画像表示サイズへ
        /// </summary>
        /// <param name="pSize"></param>
        /// <returns></returns>
        public static System.Drawing.SizeF GARDATIAToDraw(System.Drawing.SizeF pSize)
        {
            // Width and height use the same 0.4 factor as points, so 100 x 50 becomes 40 x 20.
            System.Drawing.SizeF lSize = new System.Drawing.SizeF(pSize.Width / Unit.GardatiaRatioF * Unit.DrawRatioF, 
                                                                    pSize.Height / Unit.GardatiaRatioF * Unit.DrawRatioF);
            return lSize;
        }

        /// <summary>
        /// 画像表示規格から内部単位へ
        /// </summary>
        /// <param name="pPoint"></param>
        /// <returns></returns>
        public static System.Drawing.PointF DrawToGARDATIA(System.Drawing.PointF pPoint)
        {
            System.Drawing.PointF lPoint = new System.Drawing.PointF();
            // Inverse of GARDATIAToDraw: (40, 20) goes back to (100, 50).
            lPoint.X = pPoint.X * Unit.GardatiaRatioF / Unit.DrawRatioF;
            lPoint.Y = pPoint.Y * Unit.GardatiaRatioF / Unit.DrawRatioF;
            return lPoint;
        }

        #endregion
    }
}
