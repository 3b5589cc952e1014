using System.Drawing;

namespace TELRAVIO.Data.Dxf {
	/// <summary>
	/// DXFの点
	/// </summary>
	class Dot : DxfBase, IGetData {

		/// <summary>
		/// 点の座標
		/// </summary>
		private DxfPoint mPoint;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pPoint">点</param>
		/// <param name="pLayer">点のレイヤー名</param>
		public Dot(DxfPoint pPoint, string pLayer) {
			mPoint = pPoint;
			mLayer = pLayer;
			// Start and end are separate objects at the same coordinates, so Starting and Ending
			// give the same point whether or not IsReversal is set.
			mStarting = new DxfPoint(mPoint.X, mPoint.Y);
			mEnding = new DxfPoint(mPoint.X, mPoint.Y);
			makeMinMax();
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 点を描画
		/// </summary>
		/// <param name="pGraphics">Graphics</param>
		/// <param name="pCenter">ブロックの中心点</param>
		/// <param name="pDspRatio">描画倍率</param>
		/// <param name="pColor">表示色</param>
		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor) {
			PointF startBitmapPoint = new PointF();
			startBitmapPoint.X = pCenter.X + mPoint.X * pDspRatio;
			// Y is subtracted because bitmap Y grows downward while DXF Y grows upward.
			startBitmapPoint.Y = pCenter.Y - mPoint.Y * pDspRatio;
			// A fixed 4-pixel disc centred on the point; its size does not follow pDspRatio.
			pGraphics.FillEllipse( getDrawBrush(pColor), startBitmapPoint.X - 2.0f, startBitmapPoint.Y - 2.0f, 4.0f, 4.0f);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 点情報プロパティ
		/// </summary>
		public DxfPoint Point {
			get { return mPoint; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ブロック内の最大・最小座標を算出
		/// </summary>
		protected override void makeMinMax() {
			mMin = new DxfPoint(mPoint.X, mPoint.Y);
			mMax = new DxfPoint(mPoint.X, mPoint.Y);
		}
	}
}
