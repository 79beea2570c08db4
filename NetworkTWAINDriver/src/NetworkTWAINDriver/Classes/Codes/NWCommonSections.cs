namespace NetworkTWAINDriver.Classes.Codes {

	/// <summary>
	/// NW共通情報設定ファイルのセクションを判別するための列挙型
	/// </summary>
	public enum NWCommonSections : int {
		/// <summary>
		/// 検索オプション
		/// </summary>
		SearchOption = 1
	}
}
