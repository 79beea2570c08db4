namespace NetworkTWAINDriver.Classes {
	/// <summary>
	/// 実行形式種別
	/// </summary>
	public enum EXECTYPE {
		/// <summary>
		/// スタンドアロン
		/// </summary>
		EXECTYPE_STANDALONE=0,

		/// <summary>
		/// TWAIN経由
		/// </summary>
		EXECTYPE_VIATWAIN=1
	}
}
