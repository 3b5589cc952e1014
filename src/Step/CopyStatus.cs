namespace TELRAVIO.Step
{
	/// <summary>
	/// コピー・切り取りの状態
	/// </summary>
	public enum CopyStatus
	{
		/// <summary>
		/// None is zero, so a default CopyStatus means nothing is copied or cut.
		/// </summary>
		None,
		Copy,
		Cut,
		AddCopy,
		AddCut,
	}
}
