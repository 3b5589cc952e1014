using TELRAVIO.Window;

namespace TELRAVIO.Data.Dxf {
	/// <summary>
	/// DXFのデータ
	/// </summary>
	public class DxfData {
		private int mGroup;
		private string mValue;

		/// <summary>
		/// DXFデータを指定して、コンストラクト
		/// </summary>
		/// <param name="pGroup">グループコード</param>
		/// <param name="pValue">座標</param>
		public DxfData(int pGroup, string pValue) {
			// Value stays as raw text and is not parsed here. Neither field has a setter, so an
			// instance never changes after construction.
			mGroup = pGroup;
			mValue = pValue;
		}
		//---------------------------------------------------------------------

		/// <summary>
		/// グループ番号のプロパティ
		/// </summary>
		public int Group {
			get { return mGroup; }
		}

		/// <summary>
		/// 座標のプロパティ
		/// </summary>
		public string Value {
			get { return mValue; }
		}
	}
}
