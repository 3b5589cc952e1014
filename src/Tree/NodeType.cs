namespace TELRAVIO.Tree
{
	/// <summary>
	/// ノードの種類
	/// </summary>
	public enum NodeType
	{
		/// <summary>
		/// Drive is zero, so an unassigned NodeType reads as Drive.
		/// </summary>
		Drive,
		Folder,
	}
}
