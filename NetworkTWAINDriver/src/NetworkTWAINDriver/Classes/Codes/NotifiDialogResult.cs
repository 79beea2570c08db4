namespace NetworkTWAINDriver.Classes.Codes {

	/// <summary>
	/// ドキュメント取得失敗通知ダイアログの列挙型
	/// </summary>
	public enum NotifiDialogResult : short {
		/// <summary>
		/// 再試行する
		/// </summary>
		Retry = 1,

		/// <summary>
		/// 成功した分だけ戻る
		/// </summary>
		Return = 2,

		/// <summary>
		/// キャンセル
		/// </summary>
		Cancel = 3
	}
}
