namespace NetworkTWAINDriver.Classes.Codes {
	/// <summary>
	/// BOX情報を保存するためのENUM値
	/// </summary>
	public enum SaveBoxes : int {
		/// <summary>
		/// 初期表示のBOXID
		/// </summary>
		BoxInfoDef = 0,

		/// <summary>
		/// 情報を格納する先頭
		/// </summary>
		BoxInfo01 = 1,
		/// <summary>
        /// No.2
		/// </summary>
		BoxInfo02 = 2,
		/// <summary>
        /// No.3
		/// </summary>
		BoxInfo03 = 3,
		/// <summary>
        /// No.4
		/// </summary>
		BoxInfo04 = 4,
		/// <summary>
        /// No.5
		/// </summary>
		BoxInfo05 = 5,
		/// <summary>
        /// No.6
		/// </summary>
		BoxInfo06 = 6,
		/// <summary>
        /// No.7
		/// </summary>
		BoxInfo07 = 7,
		/// <summary>
        /// No.8
		/// </summary>
		BoxInfo08 = 8,
		/// <summary>
        /// No.9
		/// </summary>
		BoxInfo09 = 9,
		/// <summary>
        /// No.10
		/// </summary>
		BoxInfo10 = 10
	}
}
