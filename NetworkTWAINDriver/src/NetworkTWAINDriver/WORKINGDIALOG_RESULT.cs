/*
 * Result codes for the working dialog: zero is normal completion, one is cancel, and higher values
 * each name a kind of error.
 */
namespace NetworkTWAINDriver {
	/// <summary>
	/// 処理結果の戻り値を示す。
	/// </summary>
	public enum WORKINGDIALOG_RESULT {
		/// <summary>
		/// 処理正常終了
		/// </summary>
		RESULT_NOERROR = 0,

		/// <summary>
		/// 処理がキャンセルされた
		/// </summary>
		RESULT_CANCEL = 1,

		/// <summary>
		/// 処理でエラーが発生した
		/// </summary>
		RESULT_ERROR = 2,

		/// <summary>
		/// ファイルの処理でエラーが発生した
		/// </summary>
		RESULT_ERROR_FILE = 3,

		RESULT_ERROR_NW = 4,

		/// <summary>
		/// 関連付けアプリないよエラー対応
		/// </summary>
		RESULT_ERROR_NOT_FOUND = 5,
	}
}
