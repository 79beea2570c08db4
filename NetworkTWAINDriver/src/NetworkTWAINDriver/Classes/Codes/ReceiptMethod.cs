namespace NetworkTWAINDriver.Classes.Codes {

	/// <summary>
	/// ドキュメント複数時の受領方法
	/// </summary>
	public enum ReceiptMethod : short {
		/// <summary>
		/// 指定なし
		/// </summary>
		eq_default,

		/// <summary>
		/// 受領先を開く
		/// </summary>
		win_explorer,

		/// <summary>
		/// Unmuserで開く
		/// </summary>
		quik_image_navigator,

		/// <summary>
		/// 関連付けられている他のアプリケーション
		/// </summary>
		application
	}
}
