namespace TELRAVIO.Data {
	/// <summary>
	/// Implementations do their own rendering in Draw. No parameters or result pass through it.
	/// </summary>
	internal interface Drawing {
				
		/// <summary>
		/// 描画処理を行います
		/// </summary>
		void Draw();
	}
}
