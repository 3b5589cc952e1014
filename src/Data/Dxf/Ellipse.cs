using System;
using System.Collections.Generic;
using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>Ellipse Data Class</summary>
	internal class Ellipse : DxfBase, IGetData {
		// ________________________ Field ________________________
		/// <summary>Center Point</summary>
		private DxfPoint mCenter;
		/// <summary>End Point</summary>
		private DxfPoint mEndPoint;
		/// <summary>The ratio of the minor axis to the long axis</summary>
		private float mRatio;
		/// <summary>start parameter</summary>
		private float mBeginParam;
		/// <summary>end parameter</summary>
		private float mFinishParam;
		/// <summary>Long axis</summary>
		private float mLongAxis;
		/// <summary>Minor axis</summary>
		private float mShortAxis;
		/// <summary>Slope of Long Axis</summary>
		private float mSlope;
		/// <summary>Number of divisions</summary>
		private int mDivision;
		/// <summary>Vertexes</summary>
		private List<DxfPoint> mVertexes;
		// ________________________ Constructor ________________________
		/// <summary>Constructor</summary>
		/// <param name="pCenter">Center Point</param>
		/// <param name="pEndPoint">End Point</param>
		/// <param name="pRatio">The ratio of the minor axis to the long axis</param>
		/// <param name="pBeginParam">start parameter</param>
		/// <param name="pFinishParam">end parameter</param>
		/// <param name="pDivision">Number of divisions</param>
		/// <param name="pLayer">Layer</param>
		public Ellipse(DxfPoint pCenter, DxfPoint pEndPoint, float pRatio, float pBeginParam, float pFinishParam, int pDivision, string pLayer) {
			// Vertexes are computed once here, so the shape stays fixed after construction.
			// pDivision must be at least 1 so that two vertexes exist for DrawLines.
			mCenter = pCenter;
			mEndPoint = pEndPoint;
			mRatio = pRatio;
			mBeginParam = pBeginParam;
			mFinishParam = pFinishParam;
			// EndPoint is used as an offset from the center: its length is the long axis and its
			// direction is the slope. E.g. EndPoint (3, 4) with ratio 0.5 gives long axis 5 and
			// short axis 2.5.
			mLongAxis= (float)Math.Sqrt(Math.Pow(pEndPoint.X, 2.0) + Math.Pow(pEndPoint.Y, 2.0));
			mShortAxis = mLongAxis * pRatio;
			mSlope = Unit.Atan(pEndPoint.X, pEndPoint.Y);
			mDivision = pDivision;

			float dif = (pFinishParam - pBeginParam) / pDivision;
			float param = pBeginParam;
			
			mVertexes = new List<DxfPoint>();
			// The loop runs pDivision + 1 times, so both the begin and the finish parameter get a
			// vertex. E.g. 0 to 2π in 4 divisions steps by π/2, and the last vertex meets the
			// first.
			for (int i = 0; i <= pDivision; i++) {
				DxfPoint vPoint = new DxfPoint();
				// A point on the unrotated axes is rotated by the slope and then moved to the
				// center.
				vPoint.X = (float)(mLongAxis * Math.Cos(param) * Math.Cos(mSlope) - mShortAxis * Math.Sin(param) * Math.Sin(mSlope) + pCenter.X);
				vPoint.Y = (float)(mLongAxis * Math.Cos(param) * Math.Sin(mSlope) + mShortAxis * Math.Sin(param) * Math.Cos(mSlope) + pCenter.Y);
				mVertexes.Add(vPoint);
				// The parameter is accumulated, so the last vertex reaches the finish parameter
				// only up to float rounding.
				param += dif;
			}

			mLayer = pLayer;
			mStarting = new DxfPoint(mVertexes[0].X, mVertexes[0].Y);
			mEnding = new DxfPoint(mVertexes[mVertexes.Count - 1].X, mVertexes[mVertexes.Count - 1].Y);
			makeMinMax();
		}
		// ________________________ Method ________________________
		/// <summary>draw image</summary>
		/// <param name="pGraphics">Graphics</param>
		/// <param name="pCenter">Center point of the edit screen</param>
		/// <param name="pDspRatio">display ratio</param>
		/// <param name="pColor">Drawing color</param>
		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor) {
			PointF[] vPoints = new PointF[mVertexes.Count];
			for (int i = 0; i < mVertexes.Count; i++) {
				// Screen Y grows downward, so drawing Y is subtracted from the screen center.
				vPoints[i] = new PointF(pCenter.X + mVertexes[i].X * pDspRatio, pCenter.Y - mVertexes[i].Y * pDspRatio);
			}
			
			pGraphics.DrawLines(getDrawPen(pColor), vPoints);
		}
		// ________________________ Property ________________________
		/// <summary>Center Point</summary>
		public DxfPoint Center { get { return mCenter; } }
		/// <summary>End Point</summary>
		public DxfPoint EndPoint { get { return mEndPoint; } }
		/// <summary>The ratio of the minor axis to the long axis</summary>
		public float Ratio { get { return mRatio; } }
		/// <summary>start parameter</summary>
		public float BeginParam { get { return mBeginParam; } }
		/// <summary>end parameter</summary>
		public float FinishParam { get { return mFinishParam; } }
		/// <summary>Number of divisions</summary>
		public int Division { get { return mDivision; } }
		// ________________________ Method ________________________
		/// <summary>Make MinMax</summary>
		protected override void makeMinMax() {
			// This is a square whose half-side is the long axis. It encloses the whole ellipse at
			// any slope, even when only part of it is drawn.
			mMin = new DxfPoint(mCenter.X - mLongAxis, mCenter.Y - mLongAxis);
			mMax = new DxfPoint(mCenter.X + mLongAxis, mCenter.Y + mLongAxis);
		}
	}
}
