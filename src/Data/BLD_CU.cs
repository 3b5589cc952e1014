namespace TELRAVIO.Data {
	/// <summary>
	/// ブロック作成の定数
	/// </summary>
	public static class BLD_CU {
		/// <summary>
		/// 作業の種類
		/// </summary>
		public static class WorkType {
			/// <summary>
			/// 点の連続(ブロックの幅)
			/// </summary>
			public const int POINT_CONT = Dxf.Block.BLOCK_WIDTH;
		}
	}
}
