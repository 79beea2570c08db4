/*
 * Numbers the windows and dialogs from 1 to 13 with explicit values, so each member's integer
 * stays fixed when members are reordered or added.
 */
namespace NetworkTWAINDriver.Classes.Codes {
	// 項目名称のセクション（ポップアップヘルプ用）
	public enum NameSections {
		MainWindow = 1,						// メインウィンドウ
		DeviceList = 2,						// 機器一覧画面
		BoxList = 3,						// BOX一覧画面
		EntryPassword = 4,					// パスワード入力ダイアログ
		DocumentList = 5,					// ドキュメント一覧
		SerchingDialog = 6,					// 検索中ダイアログ
		ReadingDialog = 7,					// ドキュメント読込み中ダイアログ
		MultiDocWorningDialog = 8,			// ドキュメント読込み中ダイアログ複数ファイル注意書き
		SettingDialog = 9,					// 設定ダイアログ
		DialogMenu = 10,					// ダイアログメニュー
		VersionDialog = 11,					// バージョン情報ダイアログ
		DeleteDialog = 12,					// 削除ダイアログ
		ErrDialog = 13						// エラーダイアログ
	}
}
