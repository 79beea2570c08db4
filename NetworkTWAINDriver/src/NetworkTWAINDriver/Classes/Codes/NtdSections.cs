namespace NetworkTWAINDriver.Classes.Codes {

	/// <summary>
	/// ＮｔＤ設定ファイルのセクションを判別するための列挙型
	/// </summary>
	public enum NtdSections {
		/// <summary>
		/// 初期設定
		/// </summary>
		Initialization,

		/// <summary>
		/// ユーザーデータ
		/// </summary>
		UserData,

		/// <summary>
		/// ディレクトリパス
		/// </summary>
		DirectryPath,

		/// <summary>
		/// タイムアウト設定情報
		/// </summary>
		TimeOut,

		/// <summary>
		/// クライアントWebサービス情報
		/// </summary>
		ClientWebService
	}
}
