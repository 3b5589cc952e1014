namespace TELRAVIO.Data.Dxf {
	/// <summary>
	/// float型DXF座標変数クラス
	/// </summary>
	public class DxfPoint {
		public static readonly DxfPoint Empty;

		public float X;
		public float Y;
		public float Z;
		public float Weight;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DxfPoint() {
			X = 0;
			Y = 0;
			Z = 0;
			Weight = 0;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 引数付きのコンストラクタ
		/// </summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		public DxfPoint(float pX, float pY) {
			X = pX;
			Y = pY;
			Z = 0;
			Weight = 0;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 点座標を比較したうえ、同じならtrue
		/// </summary>
		/// <param name="p">DxfPoint型変数</param>
		/// <returns>同じならtrue</returns>
		public bool Equals(DxfPoint p) {
			// Only X and Y are compared, using exact float equality. Z and Weight are ignored, and
			// a null p throws.
			return (((this.X == p.X) && (this.Y == p.Y)));
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 点座標をコピー
		/// </summary>
		/// <param name="p">コピー対象</param>
		public void CopyTo(DxfPoint p) {
			// All four fields are copied, including Z and Weight, which Equals does not compare.
			p.X = this.X;
			p.Y = this.Y;
			p.Z = this.Z;
			p.Weight = this.Weight;
		}
	}
}
