namespace NetworkTWAINDriver.Classes.Codes {
	/// <summary>
	/// 設定機能の種別を識別する
	/// </summary>
	public enum SettingFunction : short {
		/// <summary>
		/// ＩＰ－アドレス、範囲のタブ
		/// </summary>
		device_tab,
		/// <summary>
		/// Ｗｅｂポート番号のタブ
		/// </summary>
		port_tab,
		/// <summary>
		/// その他（表示）のタブ
		/// </summary>
		etc_tab
	}
}
