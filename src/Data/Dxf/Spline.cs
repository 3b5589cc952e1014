/*
 * Turns a DXF spline's knots and control points into a list of sample points, draws that list as
 * connected lines and takes its bounding box from it. The constructor rounds the knots to four
 * decimals in the caller's own list, then makeSpline fills mVertexes by one of three methods
 * chosen from the knot and control point counts and the knot pattern. Start, end and bounds are
 * read afterwards, so at least one sample must be produced. SplineBase is the recursive basis
 * function that the two knot-based methods share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>Spline Data Class</summary>
	internal class Spline : DxfBase, IGetData {
		// ________________________ Field ________________________
		public const int SplineDiv = 3;
		/// <summary>Spline Flag</summary>
		private int mSplineFlag;
		/// <summary>Knot count</summary>
		private int mKnotVectorNum;
		/// <summary>Control Point Count</summary>
		private int mControlPointNum;
		/// <summary>Fit Number</summary>
		private int mFitPointNum;
		/// <summary>Knot vector</summary>
		private List<float> mKnotVector;
		/// <summary>Control Point</summary>
		private List<DxfPoint> mControlPoint;
		/// <summary>Fit Point List</summary>
		private List<DxfPoint> mFitPoint;
		/// <summary>Vertexes</summary>
		private List<DxfPoint> mVertexes;
		/// <summary>Number of divisions</summary>
		private int mDivision;
		// ________________________ Constructor ________________________
		/// <summary>Constructor</summary>
		/// <param name="pSplineFlag">Spline Flag</param>
		/// <param name="pKnotVectorNum">Knot count</param>
		/// <param name="pControlPointNum">Control Point Count</param>
		/// <param name="pFitPointNum">Fit Number</param>
		/// <param name="pKnotVector">Knot vector</param>
		/// <param name="pControlPoint">Control Point</param>
		/// <param name="pFitPoint">Fit Point List</param>
		/// <param name="pDivision">Number of divisions</param>
		/// <param name="pLayer">Layer</param>
		public Spline(int pSplineFlag, int pKnotVectorNum, int pControlPointNum, int pFitPointNum, List<float> pKnotVector, List<DxfPoint> pControlPoint, List<DxfPoint> pFitPoint, int pDivision, string pLayer) :
		base()
		{
			mSplineFlag = pSplineFlag;
			mKnotVectorNum = pKnotVectorNum;
			mControlPointNum = pControlPointNum;
			mFitPointNum = pFitPointNum;
			mKnotVector = pKnotVector;
			
			// Round Off Knot Vectors
			for (int i = 0; i < mKnotVector.Count; i++) {
				// Knots get the same four-decimal precision that the sampling parameter is cut to
				// in makeSpline, so the parameter can equal a knot exactly when SplineBase
				// compares them.
				mKnotVector[i] = (float)Math.Round(mKnotVector[i], 4);
			}
			mControlPoint = pControlPoint;
			mFitPoint = pFitPoint;
			mDivision = pDivision;
			mVertexes = new List<DxfPoint>();
			mLayer = pLayer;
			makeSpline();
			// makeSpline must have added at least one point before start and end are read.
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
				// Model points map to screen points by scaling from the screen center, with y
				// subtracted because screen y grows downward.
				vPoints[i] = new PointF(pCenter.X + mVertexes[i].X * pDspRatio, pCenter.Y - mVertexes[i].Y * pDspRatio);
			}
			
			pGraphics.DrawLines(getDrawPen(pColor), vPoints);
		}
		// ________________________ Property ________________________
		/// <summary>Spline Flag</summary>
		public int SplineFlag { get { return mSplineFlag; } }
		/// <summary>Knot count</summary>
		public int KnotVectorNum { get { return mKnotVectorNum; } }
		/// <summary>Control Point Count</summary>
		public int ControlPointNum { get { return mControlPointNum; } }
		/// <summary>Fit Number</summary>
		public int FitPointNum { get { return mFitPointNum; } }
		/// <summary>Knot vector</summary>
		public List<float> KnotVector { get { return mKnotVector; } }
		/// <summary>Control Point</summary>
		public List<DxfPoint> ControlPoint { get { return mControlPoint; } }
		/// <summary>Fit Point List</summary>
		public List<DxfPoint> FitPoint { get { return mFitPoint; } }
		/// <summary>Number of divisions</summary>
		public int Division { get { return mDivision; } }
		// ________________________ Method ________________________

		/// <summary>Create spline curve</summary>
		/// <returns>Always 0</returns>
		private double makeSpline() {
			float vBeginParam, vDif;
			int i;
			float vX1, vY1, vX2, vY2, vX3, vY3, vX4, vY4;
			DxfPoint vPoints;
			
			bool vIsUniformed = false;
			// The knot pattern is checked before a method is chosen; it is true when the knots
			// come as a run of four, then runs of three, then a final run of four.
			vIsUniformed = checkUniformed(mKnotVector);
			
			// Uniform nodes
			if (4 == mKnotVectorNum - mControlPointNum && !vIsUniformed) {
				// Knot count minus control point count of 4 means order 4 (cubic); this method
				// evaluates it with SplineBase at mDivision + 1 evenly spaced parameters from the
				// first knot to the last.
				vBeginParam = mKnotVector[0];
				vDif = (mKnotVector[mKnotVector.Count - 1] - mKnotVector[0]) / mDivision;
				for (int j = 0; j <= mDivision; j++) {
					bool vIsNotZero = false;
					// Finds the first index whose order-1 basis is nonzero at the parameter, which
					// is the knot span holding it; if none is found, this sample adds no vertex.
					for (i = 0; i < mControlPoint.Count; i++) {
						if (0.0f != SplineBase(i, 1, vBeginParam, mKnotVector)) {
							vIsNotZero = true;
							break;
						}
					}
					
					if (vIsNotZero) {
						// Only the four cubic basis functions ending at span i can be nonzero
						// there, so the point is control points i - 3 to i weighted by them.
						vX1 = SplineBase(i - 3, 4, vBeginParam, mKnotVector) * mControlPoint[i - 3].X;
						vY1 = SplineBase(i - 3, 4, vBeginParam, mKnotVector) * mControlPoint[i - 3].Y;
						vX2 = SplineBase(i - 2, 4, vBeginParam, mKnotVector) * mControlPoint[i - 2].X;
						vY2 = SplineBase(i - 2, 4, vBeginParam, mKnotVector) * mControlPoint[i - 2].Y;
						vX3 = SplineBase(i - 1, 4, vBeginParam, mKnotVector) * mControlPoint[i - 1].X;
						vY3 = SplineBase(i - 1, 4, vBeginParam, mKnotVector) * mControlPoint[i - 1].Y;
						vX4 = SplineBase(i, 4, vBeginParam, mKnotVector) * mControlPoint[i].X;
						vY4 = SplineBase(i, 4, vBeginParam, mKnotVector) * mControlPoint[i].Y;
						vPoints = new DxfPoint(vX1 + vX2 + vX3 + vX4, vY1 + vY2 + vY3 + vY4);
						mVertexes.Add(vPoints);
					}
					
					// The next parameter is cut, not rounded, to four decimals: from 0 with a step
					// of 1/3, (0 + 0.33333) * 10000 = 3333.33 becomes 3333, giving 0.3333.
					int valForCut = (int)((vBeginParam + vDif) * 10000);
					vBeginParam = valForCut / 10000f;
				}
			} else if (4 == mKnotVectorNum - mControlPointNum && vIsUniformed) { // Non-uniform Knot Spline
				// Each group of four control points starting at 0, 3, 6 and so on is evaluated as
				// a cubic Bezier with weights (1 - j)^3, 3(1 - j)^2 j, 3(1 - j) j^2 and j^3, with
				// j stepping by 0.1 below 1.0; a group's end point is the next group's first
				// point, so it is not sampled twice.
				for (i = 0; i < mControlPointNum - 2; i += 3) {
					for (float j = 0.0f; j < 1.0f; j += 0.1f) {
						vX1 = (float)(Math.Pow(1 - j, 3) * mControlPoint[i].X);
						vY1 = (float)(Math.Pow(1 - j, 3) * mControlPoint[i].Y);
						vX2 = (float)(3 * Math.Pow(1 - j, 2) * j * mControlPoint[i + 1].X);
						vY2 = (float)(3 * Math.Pow(1 - j, 2) * j * mControlPoint[i + 1].Y);
						vX3 = (float)(3 * (1 - j) * Math.Pow(j, 2) * mControlPoint[i + 2].X);
						vY3 = (float)(3 * (1 - j) * Math.Pow(j, 2) * mControlPoint[i + 2].Y);
						vX4 = (float)(Math.Pow(j, 3) * mControlPoint[i + 3].X);
						vY4 = (float)(Math.Pow(j, 3) * mControlPoint[i + 3].Y);
						vPoints = new DxfPoint(vX1 + vX2 + vX3 + vX4, vY1 + vY2 + vY3 + vY4);
						mVertexes.Add(vPoints);
					}
				}
				
				// After the loop, i is one group past the last, so stepping back 3 and evaluating
				// at j = 1 leaves only the last term, which appends the final group's fourth
				// control point; with 7 control points the groups start at 0 and 3, i ends at 6,
				// returns to 3, and control point 6 is added.
				i -= 3;
				vX1 = (float)(Math.Pow(0, 3) * mControlPoint[i].X);
				vY1 = (float)(Math.Pow(0, 3) * mControlPoint[i].Y);
				vX2 = (float)(3 * Math.Pow(0, 2) * 1 * mControlPoint[i + 1].X);
				vY2 = (float)(3 * Math.Pow(0, 2) * 1 * mControlPoint[i + 1].Y);
				vX3 = (float)(0 * Math.Pow(1, 2) * mControlPoint[i + 2].X);
				vY3 = (float)(0 * Math.Pow(1, 2) * mControlPoint[i + 2].Y);
				vX4 = (float)(Math.Pow(1, 3) * mControlPoint[i + 3].X);
				vY4 = (float)(Math.Pow(1, 3) * mControlPoint[i + 3].Y);
				vPoints = new DxfPoint(vX1 + vX2 + vX3 + vX4, vY1 + vY2 + vY3 + vY4);
				mVertexes.Add(vPoints);
			} else {
				// Any other count difference is treated as order 3: the knots are shifted to start
				// at 0 and scaled to end at 1, so 2, 2, 2, 4, 6, 6, 6 becomes 0, 0, 0, 0.5, 1, 1,
				// 1.
				List<float> vNVect = new List<float>();
				float vX = 0 - mKnotVector[0];

				for (i = 0; i < mKnotVector.Count; i++) {
					vNVect.Add(mKnotVector[i] + vX);
				}
				for (i = 0; i < vNVect.Count; i++) {
					// Each entry is divided by the current last entry, which only changes on the
					// final pass, so every entry uses the same divisor.
					vNVect[i] = vNVect[i] / vNVect[vNVect.Count - 1];
				}

				vBeginParam = vNVect[0];
				vDif = (vNVect[vNVect.Count - 1] - vNVect[0]) / mDivision;
				for (int j = 0; j <= mDivision; j++) {
					// Finds the span i with vNVect[i + 2] <= t < vNVect[i + 3]; at t = 1 no
					// half-open span matches, so the loop runs out with i = Count - 3 and the last
					// three control points are used.
					for (i = 0; i <= mControlPoint.Count - 1 - 3; i++) {
						if (vNVect[i + 2] <= vBeginParam && vBeginParam < vNVect[i + 3]) {
							break;
						}
					}
					// The sample is control points i to i + 2 weighted by their order-3 basis
					// values at t.
					vX1 = SplineBase(i, 3, vBeginParam, vNVect) * mControlPoint[i].X;
					vY1 = SplineBase(i, 3, vBeginParam, vNVect) * mControlPoint[i].Y;
					vX2 = SplineBase(i + 1, 3, vBeginParam, vNVect) * mControlPoint[i + 1].X;
					vY2 = SplineBase(i + 1, 3, vBeginParam, vNVect) * mControlPoint[i + 1].Y;
					vX3 = SplineBase(i + 2, 3, vBeginParam, vNVect) * mControlPoint[i + 2].X;
					vY3 = SplineBase(i + 2, 3, vBeginParam, vNVect) * mControlPoint[i + 2].Y;
					vPoints = new DxfPoint(vX1 + vX2 + vX3, vY1 + vY2 + vY3);
					mVertexes.Add(vPoints);
					vBeginParam += vDif;
				}
			}
			
			return 0.0;
		}

		/// <summary>knot vector check</summary>
		private bool checkUniformed(List<float> pKnotVector) {
			// Returns true only when the first four knots are equal, each following group of three
			// is equal and the last four are equal; for example 0, 0, 0, 0, 1, 1, 1, 2, 2, 2, 2
			// passes, and when the first four match the list needs at least eight entries for the
			// end check.
			int i = 0;
			// Determine the first four knots of a nonuniform Nth
			if (pKnotVector[i] != pKnotVector[i + 1] || pKnotVector[i + 1] != pKnotVector[i + 2] || pKnotVector[i + 2] != pKnotVector[i + 3]) {
				return false;
			} else { // Determine 4 knots or later and (Number of knot vectors - 4)
				// Groups of three are checked from index 4 while a full final group of four still
				// fits after them; for 11 knots the loop checks 4 to 6, stops at i = 7, and the
				// end check covers 7 to 10.
				for (i = 4; i <= pKnotVector.Count - 7; i += 3) {
					if (pKnotVector[i] != pKnotVector[i + 1] || pKnotVector[i + 1] != pKnotVector[i + 2]) {
						return false;
					}
				}
				
				//Knot vector end four check
				if (pKnotVector[i] != pKnotVector[i + 1] || pKnotVector[i + 1] != pKnotVector[i + 2] || pKnotVector[i + 2] != pKnotVector[i + 3]) {
					return false;
				} else {
					return true;
				}
			}
		}

		/// <summary>Defines the quadratic B-spline basis function.</summary>
		/// <param name="j">Control point count</param>
		/// <param name="m">Partial order</param>
		/// <param name="t">Start parameter</param>
		/// <param name="nv">Knot vector</param>
		/// <returns>Basis function</returns>
		public static float SplineBase(int j, int m, float t, List<float> nv) {
			float p1 = 0.0f;
			float p2 = 0.0f;
			float vResult = 0.0f;
			
			// Cox-de Boor recursion: m is the order, so m = 1 is a step function over one knot
			// span and each higher order blends two order m - 1 functions at j and j + 1; nv is
			// read up to index j + m.
			if (1 == m) {
				// the last span also holds the end of the knot vector
				if (nv[j] <= t && t < nv[j + 1] || nv[j] < nv[j + 1] && nv[j + 1] == nv[nv.Count - 1] && nv[j + 1] <= t) {
					vResult = 1.0f;
				} else {
					vResult = 0.0f;
				}
			} else {
				// A term whose knot width is zero stays 0 instead of dividing by zero, which is
				// how repeated knots are handled.
				if ((nv[j + m - 1] - nv[j]) != 0.0f) {
					p1 = (t - nv[j]) / (nv[j + m - 1] - nv[j]) * SplineBase(j, m - 1, t, nv);
				}
				if ((nv[j + m] - nv[j + 1]) != 0.0) {
					p2 = (nv[j + m] - t) / (nv[j + m] - nv[j + 1]) * SplineBase(j + 1, m - 1, t, nv);
				}
				
				vResult = p1 + p2;
			}
			return vResult;
		}

		/// <summary>Make MinMax</summary>
		protected override void makeMinMax() {
			// The box is the smallest one holding every sampled point, starting from the first
			// sample.
			mMin = new DxfPoint(mVertexes[0].X, mVertexes[0].Y);
			mMax = new DxfPoint(mVertexes[0].X, mVertexes[0].Y);
			
			for (int i = 1; i < mVertexes.Count; i++) {
				if (mVertexes[i].X < mMin.X) {
					mMin.X = mVertexes[i].X;
				}
				if (mVertexes[i].Y < mMin.Y) {
					mMin.Y = mVertexes[i].Y;
				}
				if (mMax.X < mVertexes[i].X) {
					mMax.X = mVertexes[i].X;
				}
				if (mMax.Y < mVertexes[i].Y) {
					mMax.Y = mVertexes[i].Y;
				}
			}
		}
	}
}
