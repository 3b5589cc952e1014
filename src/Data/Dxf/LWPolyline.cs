/*
 * Holds a DXF polyline whose segments are straight lines or circular arcs set by each vertex's
 * bulge. The constructor cleans the vertex list, closes it if asked, and only then fixes the
 * start, end and bounding box, so makeMinMax must run after the list is final. DrawImage and
 * makeMinMax walk the same segments, each from vertex i to i + 1 shaped by vertex i's bulge, and
 * both get arc geometry from makeArcCenter and makeArcRadius.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>LWPolyline Data Class</summary>
	internal class LWPolyline : DxfBase, IGetData {
		// ________________________ Field ________________________
		
		/// <summary>Vertex count</summary>
		private int mVertexNum;
		/// <summary>Closed or not</summary>
		private bool mIsClosed;
		/// <summary>Vertexes</summary>
		private List<Vertex> mVertexes;
		
		// ________________________ Constructor ________________________
		/// <summary>Constructor</summary>
		/// <param name="pVertexNum">Vertex count</param>
		/// <param name="pIsClosed">Closed or not</param>
		/// <param name="pVertexes">Vertex List</param>
		/// <param name="pLayer">Layer</param>
		public LWPolyline(int pVertexNum, bool pIsClosed, List<Vertex> pVertexes, string pLayer) : base() {
			// mVertexNum keeps the count as passed in; it is not updated after repeated points are
			// merged or a closing vertex is added.
			mVertexNum = pVertexNum;
			mIsClosed = pIsClosed;
			mVertexes = new List<Vertex>();
			// A vertex at the same point as the one before it replaces that one, so its bulge and
			// flag win; for example A, A(bulge 0.5), B becomes A(bulge 0.5), B, and no segment has
			// coincident endpoints.
			foreach (Vertex vVertex in pVertexes) {
				if (0 < mVertexes.Count) {
					if (!mVertexes[mVertexes.Count - 1].Point.Equals(vVertex.Point)) {
						mVertexes.Add(vVertex);
					} else {
						mVertexes[mVertexes.Count - 1] = vVertex;
					}
				} else {
					mVertexes.Add(vVertex);
				}
			}
			
			// A closed polyline gets a copy of its first vertex appended unless the last point
			// already matches, so the closing segment is drawn and bounded like any other; the
			// copy's bulge is never read, because each segment uses its starting vertex's bulge
			// and the copy is last.
			if (pIsClosed && 2 <= mVertexes.Count) {
				if (mVertexes[0].Point.X != mVertexes[mVertexes.Count - 1].Point.X || mVertexes[0].Point.Y != mVertexes[mVertexes.Count - 1].Point.Y) {
					mVertexes.Add(new Vertex(new DxfPoint(mVertexes[0].Point.X, mVertexes[0].Point.Y), mVertexes[0].Bulging, mVertexes[0].VertexFlag));
				}
			}
			
			mLayer = pLayer;
			// The cleaned list must hold at least one vertex, since start and end come from its
			// first and last entries.
			mStarting = new DxfPoint(mVertexes[0].Point.X, mVertexes[0].Point.Y);
			mEnding = new DxfPoint(mVertexes[mVertexes.Count - 1].Point.X, mVertexes[mVertexes.Count - 1].Point.Y);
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
			
			// Each pass handles the segment from vertex i to i + 1, so the last vertex only ends a
			// segment.
			for (int i = 0; i < mVertexes.Count - 1; i++) {
				
				// Bulging is about 0
				if (Math.Abs(mVertexes[i].Bulging) < BULGING_MIN) {
					vFirst.X = pCenter.X + mVertexes[i].Point.X * pDspRatio;
					vFirst.Y = pCenter.Y - mVertexes[i].Point.Y * pDspRatio;
					vLast.X = pCenter.X + mVertexes[i + 1].Point.X * pDspRatio;
					vLast.Y = pCenter.Y - mVertexes[i + 1].Point.Y * pDspRatio;
					
					pGraphics.DrawLine(getDrawPen(pColor), vFirst, vLast);
				} else {
					// The arc center is mapped to the screen like every other point: x is scaled
					// from the screen center and y is subtracted because screen y grows downward.
					DxfPoint vCenter = makeArcCenter(mVertexes[i + 1].Point, mVertexes[i].Point, mVertexes[i].Bulging);
					PointF vPoint = new PointF(pCenter.X, pCenter.Y);
					vPoint.X = vPoint.X + vCenter.X * pDspRatio;
					vPoint.Y = vPoint.Y - vCenter.Y * pDspRatio;
					
					float vR = makeArcRadius(mVertexes[i + 1].Point, mVertexes[i].Point, mVertexes[i].Bulging);
					// The rectangle is centered on the origin because the Graphics is translated
					// to the arc center just before DrawArc and reset right after.
					RectangleF vRect = new RectangleF(-vR * pDspRatio, -vR * pDspRatio, vR * 2 * pDspRatio, vR * 2 * pDspRatio);
					
					// For a positive bulge the begin angle is taken at the end vertex and the
					// finish angle at the start vertex; a negative bulge takes them the other way
					// round, so the arc always sweeps from begin toward finish.
					if (0 < mVertexes[i].Bulging) {
						vAX = mVertexes[i + 1].Point.X - vCenter.X;
						vAY = mVertexes[i + 1].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegBegin = Unit.Degrees(vASlope);
						
						vAX = mVertexes[i].Point.X - vCenter.X;
						vAY = mVertexes[i].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegFinish = Unit.Degrees(vASlope);
					} else {
						vAX = mVertexes[i].Point.X - vCenter.X;
						vAY = mVertexes[i].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegBegin = Unit.Degrees(vASlope);
						
						vAX = mVertexes[i + 1].Point.X - vCenter.X;
						vAY = mVertexes[i + 1].Point.Y - vCenter.Y;
						vASlope = Unit.Atan(vAX, vAY);
						vADegFinish = Unit.Degrees(vASlope);
					}
					
					
					// The sweep is begin minus finish, kept positive by adding 360: begin 90 and
					// finish 0 give 90, while begin 10 and finish 350 give 360 + 10 - 350 = 20.
					if (vADegBegin < vADegFinish) {
						vADegWide = 360 + vADegBegin - vADegFinish;
					} else {
						vADegWide = vADegBegin - vADegFinish;
					}
					
					// When the scaled rectangle has no positive width and height, the arc is not
					// drawn.
					if (0.0f < vRect.Width && 0.0f < vRect.Height) {
						pGraphics.TranslateTransform(vPoint.X, vPoint.Y);
						// GDI+ measures DrawArc angles clockwise on a y-down screen, so 360 -
						// begin turns the model angle into the screen start angle and the positive
						// sweep runs from begin back to finish.
						pGraphics.DrawArc(getDrawPen(pColor), vRect, 360.0f - vADegBegin, vADegWide);
						pGraphics.ResetTransform();
					}
				}
				
			}
		}
		
		/// <summary>Add a vertex</summary>
		/// <param name="pPoint">Point to Add</param>
		public void AddVertex(Vertex pPoint) {
			// Appends to the cleaned list only; start, end and the bounding box are not
			// recomputed.
			mVertexes.Add(pPoint);
		}
		
		/// <summary>Get vertex</summary>
		/// <param name="pIndex">index</param>
		/// <returns>Vertex</returns>
		public Vertex GetVertex(int pIndex) {
			// Indexes the cleaned list, so positions can differ from those in the list given to
			// the constructor.
			return mVertexes[pIndex];
		}
		
		// ________________________ Property ________________________
		/// <summary>Vertex count</summary>
		public int VertexNum { get { return mVertexNum; } }
		/// <summary>Closed or not</summary>
		public bool IsClosed { get { return mIsClosed; } }
		/// <summary>Vertexes</summary>
		public List<Vertex> Vertexes { get { return mVertexes; } }

		// ________________________ Method ________________________
		/// <summary>Make MinMax</summary>
		protected override void makeMinMax() {
			// The box starts at the first vertex and grows one segment at a time.
			mMin = new DxfPoint(mVertexes[0].Point.X, mVertexes[0].Point.Y);
			mMax = new DxfPoint(mVertexes[0].Point.X, mVertexes[0].Point.Y);
			
			for (int i = 1; i < mVertexes.Count; i++) {
				// Any nonzero bulge counts as an arc here, while DrawImage draws bulges under
				// BULGING_MIN as straight lines.
				if (0.0f != mVertexes[i - 1].Bulging) {
					// Extent of the arc
					float vAX = 0.0f;
					float vAY = 0.0f;
					float vASlope = 0.0f;
					float vADegBegin = 0.0f;
					float vADegFinish = 0.0f;
					float vX = 0.0f;
					float vY = 0.0f;
					
					DxfPoint vCenter = makeArcCenter(mVertexes[i].Point, mVertexes[i - 1].Point, mVertexes[i - 1].Bulging);
					float vR = makeArcRadius(mVertexes[i].Point, mVertexes[i - 1].Point, mVertexes[i - 1].Bulging);
					
					vAX = mVertexes[i - 1].Point.X - vCenter.X;
					vAY = mVertexes[i - 1].Point.Y - vCenter.Y;
					vASlope = Unit.Atan(vAX, vAY);
					vADegBegin = Unit.Degrees(vASlope);
					
					vAX = mVertexes[i].Point.X - vCenter.X;
					vAY = mVertexes[i].Point.Y - vCenter.Y;
					vASlope = Unit.Atan(vAX, vAY);
					vADegFinish = Unit.Degrees(vASlope);
					// A negative bulge swaps the two angles so sampling always walks
					// counterclockwise from begin to finish.
					if (mVertexes[i - 1].Bulging < 0.0f) {
						float tmp = vADegBegin;
						vADegBegin = vADegFinish;
						vADegFinish = tmp;
					}
						
					// Adding 360 when finish is below begin keeps the walk increasing across 0:
					// begin 350 and finish 20 sample 350 through 380.
					vADegFinish = vADegFinish < vADegBegin ? vADegFinish + 360 : vADegFinish;
					// Samples each whole degree; the extra 1 in the bound plus Math.Min makes the
					// last sample land exactly on finish, so begin 0.5 and finish 10 sample 0.5 to
					// 9.5 and then 10.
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
					if (mVertexes[i].Point.X < mMin.X) {
						mMin.X = mVertexes[i].Point.X;
					}
					
					if (mVertexes[i].Point.Y < mMin.Y) {
						mMin.Y = mVertexes[i].Point.Y;
					}
					
					if (mMax.X < mVertexes[i].Point.X) {
						mMax.X = mVertexes[i].Point.X;
					}
					
					if (mMax.Y < mVertexes[i].Point.Y) {
						mMax.Y = mVertexes[i].Point.Y;
					}
				}
			}
		}
	}
}
