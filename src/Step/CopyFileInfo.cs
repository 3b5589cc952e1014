namespace TELRAVIO.Step
{
	/// <summary>
	/// クリップボードに保持する情報
	/// </summary>
	public struct CopyFileInfo
	{
		/// <summary>
		/// Directory and FileName are held separately. Both are null in a default instance.
		/// </summary>
		public string Directory;	//ディレクトリ
		public string FileName;		//ファイル名
	}
}
