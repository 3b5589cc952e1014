namespace TELRAVIO.Data.Dxf {
	/// <summary>
	/// DXF要素のデータ取得
	/// </summary>
	internal interface IGetData {
	}
}
