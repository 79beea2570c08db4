namespace NetworkTWAINDriver.Classes.Codes {
    /// <summary>
	/// 各設定のタブを判別するための列挙型
	/// </summary>
	public enum SetSections : int {

		/// <summary>
		/// ＩＰアドレス＆範囲設定タブ
		/// </summary>
		IpSetting = 0,

		/// <summary>
		/// Ｗｅｂサーバのポート番号設定タブ
		/// </summary>
		PortSetting = 1,
		
		/// <summary>
		/// その他設定
		/// </summary>
		EtcSetting = 2,

        /// <summary>
        /// 機器操作ユーザー情報
        /// </summary>
        ConnectInfo = 3,

        /// <summary>
        /// Twain環境設定
        /// </summary>
        Environment = 4
    }
}
