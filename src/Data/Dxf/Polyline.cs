/*
 * Holds a DXF polyline whose flag bits choose closure and a curve kind, and draws it as straight
 * and bulge-arc segments. The constructor reads the flags first, since makeVertex needs mIsClosed
 * and mCurve to build mInVertexes, a drawing list without control points or repeated points.
 * Start, end, the bounding box and DrawImage all work from mInVertexes, while AddVertex, GetVertex
 * and Vertexes use the raw list mVertexes. Each segment runs from vertex i to i + 1 and is shaped
 * by vertex i's bulge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>Polyline Data Class</summary>
	internal class Polyline : DxfBase, IGetData {
		// ________________________ Field ________________________

		/// <summary>Polyline flag</summary>
		private int mPolylineFlag = 0;
		/// <summary>Vertexes</summary>
		private List<Vertex> mVertexes;
		/// <summary>Closed or not</summary>
		private bool mIsClosed;
		/// <summary>Vertexes for Drawing</summary>
		private List<Vertex> mInVertexes;
		/// <summary>Line type</summary>
		private Curve mCurve;

		/// <summary>Line type</summary>
		private enum Curve {
			/// <summary>Default</summary>
			Default, // 0
			/// <summary>Spline</summary>
			Spline, // 1
			/// <summary>Fit</summary>
			Fit, // 2
			/// <summary>ThreeDPolyLine</summary>
			ThreeDPolyLine // 3
		}

		/// <summary>Control Flag</summary>
		private const int FLG_CONTROL = 16;
		/// <summary>Fit Flag</summary>
		private const int FLG_FIT = 8;

		// ________________________ Constructor ________________________
		/// <summary>Constructor</summary>
		/// <param name="pPolylineFlag">Polyline flag</param>
		/// <param name="pVertexes">Vertexes</param>
		/// <param name="pLayer">Layer</param>
		public Polyline(int pPolylineFlag, List<Vertex> pVertexes, string pLayer) : base() {
			mCurve = Curve.Default;
			
			mPolylineFlag = pPolylineFlag;
			// Bit 1 of the flag marks a closed polyline.
			if (1 == (1 & pPolylineFlag)) {
				mIsClosed = true;
			} else {
				mIsClosed = false;
			}
			
			// Only one curve kind is kept: bits 2, 4 and 8 are tested in that order and the first
			// set bit wins, so a flag of 6 gives Fit.
			if (2 == (2 & pPolylineFlag)) {
				mCurve = Curve.Fit;
			} else if (4 == (4 & pPolylineFlag)) {
				mCurve = Curve.Spline;
			} else if (8 == (8 & pPolylineFlag)) {
				mCurve = Curve.ThreeDPolyLine;
			}
			
			// The caller's list is stored by reference, not copied, so later changes to it show
			// through Vertexes and GetVertex.
			mVertexes = pVertexes;
			mLayer = pLayer;
			// makeVertex must run before start, end and bounds are set, since all three read
			// mInVertexes, which must end up with at least one vertex.
			makeVertex();
			mStarting = new DxfPoint(mInVertexes[0].Point.X, mInVertexes[0].Point.Y);
			mEnding = new DxfPoint(mInVertexes[mInVertexes.Count - 1].Point.X, mInVertexes[mInVertexes.Count - 1].Point.Y);
			makeMinMax();
		}

		// ________________________ Method ________________________
		/// <summary>draw image</summary>
		/// <param name="pGraphics">Graphics</param>
		/// <param name="pCenter">Center point of the edit screen</param>
		/// <param name="pDspRatio">display ratio</param>
		/// <param name="pColor">Drawing color</param>
		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor) {
			PointF vFirst = new PointF();
			PointF vLast = new PointF();
			
			float vAX, vAY, vASlope, vADegBegin, vADegFinish, vADegWide;
			vAX = 0.0f;
			vAY = 0.0f;
			vASlope = 0.0f;
			vADegBegin = 0.0f;
			vADegFinish = 0.0f;
			vADegWide = 0.0f;
			
			// Draws each segment of the drawing list; vertices dropped as control points never
			// take part here.
			for (int i = 0; i < mInVertexes.Count - 1; i++) {
				
				// Bulging is about 0
				if (Math.Abs(mInVertexes[i].Bulging) < BULGING_MIN) {
					vFirst.X = pCenter.X + mInVertexes[i].Point.X * pDspRatio;
					vFirst.Y = pCenter.Y - mInVertexes[i].Point.Y * pDspRatio;
					vLast.X = pCenter.X + mInVertexes[i + 1].Point.X * pDspRatio;
					vLast.Y = pCenter.Y - mInVertexes[i + 1].Point.Y * pDspRatio;
					
					pGraphics.DrawLine(getDrawPen(pColor), vFirst, vLast);
				} else {
					if (mInVertexes[i + 1].Point.Equals(mInVertexes[i].Point)) {continue;} // the height and width of the rectangle are 0.
					DxfPoint vCenter = makeArcCenter(mInVertexes[i + 1].Point, mInVertexes[i].Point, mInVertexes[i].Bulging);
					PointF vPoint = new PointF(pCenter.X, pCenter.Y);
					vPoint.X = vPoint.X + vCenter.X * pDspRatio;
					vPoint.Y = vPoint.Y - vCenter.Y * pDspRatio;
					
					float vR = makeArcRadius(mInVertexes[i + 1].Point, mInVertexes[i].Point, mInVertexes[i].Bulging);
					// The rectangle is centered on the origin because the Graphics is translated
					// to the arc center just before DrawArc and reset right after.
					RectangleF vRect = new RectangleF(-vR * pDspRatio, -vR * pDspRatio, vR * 2 * pDspRatio, vR * 2 * pDspRatio);
					
					// A positive bulge takes the begin angle at the end vertex and the finish
					// angle at the start vertex; a negative bulge swaps them, so the arc sweeps
					// from begin toward finish either way.
					if (0 < mInVertexes[i].Bulging) {
						vAX = mInVertexes[i + 1].Point.X - vCenter.X;
						vAY = mInVertexes[i + 1].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegBegin = Unit.Degrees(vASlope);
						
						vAX = mInVertexes[i].Point.X - vCenter.X;
						vAY = mInVertexes[i].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegFinish = Unit.Degrees(vASlope);
					} else {
						vAX = mInVertexes[i].Point.X - vCenter.X;
						vAY = mInVertexes[i].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegBegin = Unit.Degrees(vASlope);
						
						vAX = mInVertexes[i + 1].Point.X - vCenter.X;
						vAY = mInVertexes[i + 1].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegFinish = Unit.Degrees(vASlope);
					}
					
					// The sweep is begin minus finish, kept positive by adding 360: begin 10 and
					// finish 350 give 360 + 10 - 350 = 20.
					if (vADegBegin < vADegFinish) {
						vADegWide = 360 + vADegBegin - vADegFinish;
					} else {
						vADegWide = vADegBegin - vADegFinish;
					}
					
					if (0.0f < vRect.Width && 0.0f < vRect.Height) {
						pGraphics.TranslateTransform(vPoint.X, vPoint.Y);
						// GDI+ measures DrawArc angles clockwise on a y-down screen, so 360 -
						// begin converts the model angle into the screen start angle.
						pGraphics.DrawArc(getDrawPen(pColor), vRect, 360 - vADegBegin, vADegWide);
						pGraphics.ResetTransform();
					}
				}
			}
		}

		/// <summary>Add a vertex</summary>
		/// <param name="pVertex">Vertex to be added</param>
		public void AddVertex(Vertex pVertex) {
			// Appends to the raw list only; mInVertexes, start, end and bounds are not rebuilt, so
			// the drawn shape does not change.
			mVertexes.Add(pVertex);
		}

		/// <summary>Get vertex</summary>
		/// <param name="pIndex">index</param>
		/// <returns>Vertex</returns>
		public Vertex GetVertex(int pIndex) {
			// Indexes the raw list, which still holds control points and repeated points.
			return mVertexes[pIndex];
		}

		// ________________________ Property ________________________
		/// <summary>Polyline flag</summary>
		public int PolylineFlag { get { return mPolylineFlag; } }
		/// <summary>Vertexes</summary>
		public List<Vertex> Vertexes { get { return mVertexes; } }

		/// <summary>
		/// Builds mInVertexes from mVertexes in one pass: vertices with flag bit 16 are dropped,
		/// and a vertex at the same point as the one before it replaces that one, so its bulge and
		/// flag win.
		/// </summary>
		private void makeVertex() {
			// Make the vertexes for drawing
			mInVertexes = new List<Vertex>();
			foreach (Vertex vVertex in mVertexes) {
				// Ignore control points
				if (FLG_CONTROL == (FLG_CONTROL & vVertex.VertexFlag)) {
					continue;
				}
				
				if (0 < mInVertexes.Count) {
					if (!mInVertexes[mInVertexes.Count - 1].Point.Equals(vVertex.Point)) {
						mInVertexes.Add(vVertex);
					} else {
						mInVertexes[mInVertexes.Count - 1] = vVertex;
					}
				} else {
					mInVertexes.Add(vVertex);
				}
			}
			
			// Closing applies to Default, Fit and ThreeDPolyLine but not Spline; the appended copy
			// of the first point has bulge 0 and flag 0, so the closing segment itself has no
			// bulge.
			if (Curve.Fit == mCurve || Curve.Default == mCurve || Curve.ThreeDPolyLine == mCurve) {
				if (mIsClosed && 2 <= mInVertexes.Count) {
					if (mInVertexes[0].Point.X != mInVertexes[mInVertexes.Count - 1].Point.X || mInVertexes[0].Point.Y != mInVertexes[mInVertexes.Count - 1].Point.Y) {
						mInVertexes.Add(new Vertex(new DxfPoint(mInVertexes[0].Point.X, mInVertexes[0].Point.Y), 0.0f, 0));
					}
				}
			}
		}

		// ________________________ Method ________________________
		/// <summary>Make MinMax</summary>
		protected override void makeMinMax() {
			// The box starts at the first drawing vertex and grows one segment at a time.
			mMin = new DxfPoint(mInVertexes[0].Point.X, mInVertexes[0].Point.Y);
			mMax = new DxfPoint(mInVertexes[0].Point.X, mInVertexes[0].Point.Y);
			
			for (int i = 1; i < mInVertexes.Count; i++) {
				// Any nonzero bulge counts as an arc here, while DrawImage draws bulges under
				// BULGING_MIN as straight lines.
				if (0.0f != mInVertexes[i - 1].Bulging) {
					// Extent of the arc
					float vAX = 0.0f;
					float vAY = 0.0f;
					float vASlope = 0.0f;
					float vADegBegin = 0.0f;
					float vADegFinish = 0.0f;
					float vX = 0.0f;
					float vY = 0.0f;
					
					DxfPoint vCenter = makeArcCenter(mInVertexes[i].Point, mInVertexes[i - 1].Point, mInVertexes[i - 1].Bulging);
					float vR = makeArcRadius(mInVertexes[i].Point, mInVertexes[i - 1].Point, mInVertexes[i - 1].Bulging);
					
					vAX = mInVertexes[i - 1].Point.X - vCenter.X;
					vAY = mInVertexes[i - 1].Point.Y - vCenter.Y;
					vASlope = Unit.Atan(vAX, vAY);
					vADegBegin = Unit.Degrees(vASlope);
					
					vAX = mInVertexes[i].Point.X - vCenter.X;
					vAY = mInVertexes[i].Point.Y - vCenter.Y;
					vASlope = Unit.Atan(vAX, vAY);
					vADegFinish = Unit.Degrees(vASlope);
					
					// A negative bulge swaps the angles so sampling always walks counterclockwise
					// from begin to finish.
					if (mInVertexes[i - 1].Bulging < 0.0f) {
						float tmp = vADegBegin;
						vADegBegin = vADegFinish;
						vADegFinish = tmp;
					}
						
					// Adding 360 when finish is below begin keeps the walk increasing across 0:
					// begin 350 and finish 20 sample 350 through 380.
					vADegFinish = vADegFinish < vADegBegin ? vADegFinish + 360 : vADegFinish;
					// Samples each whole degree; the extra 1 in the bound plus Math.Min puts the
					// last sample exactly on finish, so begin 0.5 and finish 10 sample 0.5 to 9.5
					// and then 10.
					for (float j = vADegBegin; j < vADegFinish + 1; j++) {
						vX = (float)(Math.Cos(Unit.Radians(Math.Min(j, vADegFinish))) * vR) + vCenter.X;
						vY = (float)(Math.Sin(Unit.Radians(Math.Min(j, vADegFinish))) * vR) + vCenter.Y;
						
						mMin.X = vX < mMin.X ? vX : mMin.X;
						mMin.Y = vY < mMin.Y ? vY : mMin.Y;
						mMax.X = mMax.X < vX ? vX : mMax.X;
						mMax.Y = mMax.Y < vY ? vY : mMax.Y;
					}
				} else {
					// A straight segment only needs its end vertex, because its start was counted
					// on the previous pass.
					if (mInVertexes[i].Point.X < mMin.X) {
						mMin.X = mInVertexes[i].Point.X;
					}
					
					if (mInVertexes[i].Point.Y < mMin.Y) {
						mMin.Y = mInVertexes[i].Point.Y;
					}
					
					if (mMax.X < mInVertexes[i].Point.X) {
						mMax.X = mInVertexes[i].Point.X;
					}
					
					if (mMax.Y < mInVertexes[i].Point.Y) {
						mMax.Y = mInVertexes[i].Point.Y;
					}
				}
			}
		}
	}
}
