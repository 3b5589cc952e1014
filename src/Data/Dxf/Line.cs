using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>Line Data Class</summary>
	internal class Line : DxfBase, IGetData {
		// ________________________ Field ________________________
		/// <summary>start point</summary>
		private DxfPoint mFirst;
		/// <summary>end point</summary>
		private DxfPoint mLast;
		// ________________________ Constructor ________________________
		/// <summary>Constructor</summary>
		/// <param name="pFirst">start point</param>
		/// <param name="pLast">end point</param>
		/// <param name="pLayer">Layer</param>
		public Line(DxfPoint pFirst, DxfPoint pLast, string pLayer) {
			mFirst = pFirst;
			mLast = pLast;
			mLayer = pLayer;
			mStarting = new DxfPoint(mFirst.X, mFirst.Y);
			mEnding = new DxfPoint(mLast.X, mLast.Y);
			// Must run after mFirst and mLast are assigned, because the bounding box is built from
			// them.
			makeMinMax();
		}
		// ________________________ Method ________________________
		/// <summary>draw image</summary>
		/// <param name="pGraphics">Graphics</param>
		/// <param name="pCenter">Center point of the edit screen</param>
		/// <param name="pDspRatio">display ratio</param>
		/// <param name="pColor">Drawing color</param>
		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor) {
			// Screen Y grows downward, so model Y is subtracted from the center; with center
			// (100,100), ratio 2 and point (10,5) the screen point is (120,90).
			PointF vFirst = new PointF(pCenter.X + mStarting.X * pDspRatio, pCenter.Y - mStarting.Y * pDspRatio);
			PointF vLast = new PointF(pCenter.X + mEnding.X * pDspRatio, pCenter.Y - mEnding.Y * pDspRatio);
			pGraphics.DrawLine(getDrawPen(pColor), vFirst, vLast);
		}
		// ________________________ Property ________________________
		/// <summary>start point</summary>
		public DxfPoint First { get { return mFirst; } }
		/// <summary>end point</summary>
		public DxfPoint Last { get { return mLast; } }

		// ________________________ Method ________________________
		/// <summary>Make MinMax</summary>
		protected override void makeMinMax() {
			// Each axis is ordered on its own, so mMin and mMax are bounding box corners and need
			// not be endpoints of the line.
			mMin = new DxfPoint();
			mMax = new DxfPoint();
			
			if (mFirst.X < mLast.X) {
				mMin.X = mFirst.X;
				mMax.X = mLast.X;
			} else {
				mMin.X = mLast.X;
				mMax.X = mFirst.X;
			}
			
			if (mFirst.Y < mLast.Y) {
				mMin.Y = mFirst.Y;
				mMax.Y = mLast.Y;
			} else {
				mMin.Y = mLast.Y;
				mMax.Y = mFirst.Y;
			}
		}
	}
}
