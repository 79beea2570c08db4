namespace NetworkTWAINDriver.Classes.Codes {
	/// <summary>
	/// 機器検索の種別を識別する
	/// </summary>
	public enum SearchDeviceType {
		/// <summary>
		/// IPアドレスが指定された
		/// </summary>
		IPAddress = 1,

		/// <summary>
		/// 範囲指定された
		/// </summary>
		Range = 2
	}
}
