/*
 * Shows popup help for a control through one lazily built helper whose help file path comes from
 * the driver configuration; ShowPopup creates it on the first call and runs every display under
 * one lock.
 */
using System.IO;
using System.Windows.Forms;
using NetworkCommonUtility.Class;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;

namespace NetworkTWAINDriver.Classes
{
	/// <summary>
	/// NtDにおけるないぷへルプ共通クラス
	/// </summary>
	/// <history>
	/// 2010/01/20 共通内部DB対応
	/// </history>
	internal class NtdPopupHelper : PopupHelper {
		private NtdPopupHelper() {
			// The help file path is the configured driver root joined with the help_file setting
			// of the Initialization section.
			helpFile = NtdConfig.GetNtdRoot() + Path.DirectorySeparatorChar + NtdConfig.GetSetting(NtdSections.Initialization, "help_file");
		}


		private static object lockObject = new object();
		private static NtdPopupHelper instance = null;

		/// <summary>
		/// ポップアップヘルプ表示処理
		/// </summary>
		/// <param name="ctl">ポップアップヘルプを出すマウスポインタ位置にあるコントロール</param>
		/// <param name="id">ポップアップヘルプ番号</param>
		/// <remarks>
		/// ポップアップウィンドウにより、表示するコントロール内文字列位置を取得する。
		/// </remarks>
		public static void ShowPopup(Control ctl, uint id) {

			lock (lockObject) {
				// フォームで最初に触っているのはUIマネージャ
				if (instance == null) {
					instance = new NtdPopupHelper();
				}
				instance.showPopupHelp(ctl, id);
			}
		}
		
	}
}
