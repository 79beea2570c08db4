/*
 * Shows a context-help text popup from a compiled HTML Help file through the native HtmlHelp
 * function in hhctrl.ocx. A subclass sets helpFile and calls showPopupHelp with a control and a
 * help topic id. The popup appears at the mouse pointer when it is over the control; otherwise it
 * appears just below the middle of the control's bottom edge. The method fills an HH_POPUP object,
 * copies it into unmanaged memory, passes its address with the display-text-popup command and
 * frees that memory afterwards. HH_Point, HH_Rect and HH_POPUP use sequential layout so they
 * marshal as the native structure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace NetworkCommonUtility.Class{
	/// <summary>
	/// PopupHelper の概要の説明です。
	/// </summary>
	public class PopupHelper{
		// ---------
		// constant
		// ---------
		private const uint HH_DISPLAY_TOPIC     = 0x0000; 
		private const uint HH_DISPLAY_TOC		= 0x0001;
		private const uint HH_DISPLAY_INDEX     = 0x0002;
		private const uint HH_DISPLAY_SEARCH    = 0x0003; 
		private const uint HH_SET_WIN_TYPE 		= 0x0004;
		private const uint HH_GET_WIN_TYPE 		= 0x0005;
		private const uint HH_GET_WIN_HANDLE 	= 0x0006;
		private const uint HH_SYNC				= 0x0009;
		private const uint HH_KEYWORD_LOOKUP    = 0x000D;
		/// <summary>
		/// The command showPopupHelp sends; with it, the last HtmlHelp argument must point to a
		/// marshaled HH_POPUP block.
		/// </summary>
		private const uint HH_DISPLAY_TEXT_POPUP= 0x000E;
		private const uint HH_HELP_CONTEXT      = 0x000F;
		private const uint HH_CLOSE_ALL		    = 0x0012;
		private const uint HH_ALINK_LOOKUP      = 0x0013;

		// ---------
		// field
		// ---------
		/// <summary>
		/// ファイル名
		/// </summary>
    protected string helpFile;

    // DLL Import
    /// <summary>
    /// DLL Import ANSI
    /// </summary>
    /// <param name="caller">Handle to the window calling this function.</param>
    /// <param name="file">The help file name you want to display for this call.</param>
    /// <param name="command">The help command.</param>
    /// <param name="popupPtr">A ptr parameter of type HH_POPUP.</param>
    /// <returns>
    /// The window handle of the created window if successful.
    /// Zero if failed.
    /// </returns>
    [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpA", CharSet = CharSet.Auto, SetLastError = true)]
		protected static extern int HtmlHelp_Popup_HelperA(
			IntPtr caller,
			byte[] file,
			uint command,
			IntPtr popupPtr);

    /// <summary>
    /// DLL Import Unicode
    /// </summary>
    /// <param name="caller">Handle to the window calling this function.</param>
    /// <param name="file">The help file name you want to display for this call.</param>
    /// <param name="command">The help command.</param>
    /// <param name="popupPtr">A ptr parameter of type HH_POPUP.</param>
    /// <returns>
    /// The window handle of the created window if successful.
    /// Zero if failed.
    /// </returns>
    [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode, SetLastError = true)]
    protected static extern int HtmlHelp_Popup_HelperW(
			IntPtr caller,
			byte[] file,
			uint command,
			IntPtr popupPtr);

    /// <summary>
    /// ヘルプ表示処理
    /// </summary>
    /// <param name="ctl">表示コントロール</param>
    /// <param name="id">ヘルプ識別子</param>
    protected void showPopupHelp(Control ctl, uint id){
			// MousePosition is in screen coordinates. It is converted to client coordinates only
			// to test whether the pointer lies inside the control's client area.
			Point msPoint = System.Windows.Forms.Control.MousePosition; //マウス座標取得
			Point cliPoint = ctl.PointToClient( msPoint );
			Rectangle rect = ctl.ClientRectangle;

			// マウス座標がコントロール内に有効かどうか
			Boolean isEffectiveFlg = rect.Contains( cliPoint );

			HH_POPUP popup = new HH_POPUP();
			// idString carries the topic id that HtmlHelp looks up in helpFile.
			popup.idString = id;
			//ポップアップの出力先座標
			Point outPoint = new Point();
			//ポップアップが出力される座標
			Point popupPoint;
			if( isEffectiveFlg ){
				// Inside the control, the popup is anchored at the pointer's screen position,
				// which needs no further conversion.
				popup.pt.x = msPoint.X;
				popup.pt.y = msPoint.Y;
			}
			else{
				// Otherwise the anchor is the bottom centre of the control. For a 100 by 20
				// control that is client point (50, 20), which is then converted to screen
				// coordinates.
				outPoint.X = ctl.Size.Width/2;
				outPoint.Y = ctl.Size.Height;
				popupPoint = ctl.PointToScreen( outPoint );
				popup.pt.x = popupPoint.X;
				popup.pt.y = popupPoint.Y;
			}
			// cbStruct must hold the marshaled size of the whole block, since the native side
			// reads it as the structure size.
			popup.cbStruct = Marshal.SizeOf(popup);
			IntPtr	pPopup = IntPtr.Zero;

			try{
				// The block is sized to the marshaled structure and is freed in finally, even when
				// the native call throws.
				pPopup = Marshal.AllocCoTaskMem(Marshal.SizeOf(popup));
				Marshal.StructureToPtr(popup, pPopup, false);

				// helpFile is passed as zero-terminated bytes in the system default code page, and
				// that page's code also decides which entry point is called.
				Encoding enc = Encoding.Default;
				if( enc.CodePage == Encoding.Unicode.CodePage ){
					HtmlHelp_Popup_HelperW(
						IntPtr.Zero,
						enc.GetBytes(helpFile + "\0"),
						HH_DISPLAY_TEXT_POPUP,
						pPopup);
				}
				else{
					HtmlHelp_Popup_HelperA(
					IntPtr.Zero,
					enc.GetBytes(helpFile + "\0"),
					HH_DISPLAY_TEXT_POPUP,
					pPopup);
				}
			}
			finally{
				// The strings marshaled into the block are released before the block itself.
				if( pPopup != IntPtr.Zero ){
					Marshal.DestroyStructure(pPopup, typeof(HH_POPUP));
				}
				Marshal.FreeCoTaskMem(pPopup);
				popup = null;
			}
		}

		/// <summary>
		/// HH_Point情報クラス
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class HH_Point{
			/// <summary>x位置</summary>
			internal int x;
			/// <summary>y位置</summary>
			internal int y;
		}

		/// <summary>
		/// HH_Rect情報クラス
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class HH_Rect{
			/// <summary>左位置</summary>
			internal int left = -1;
			/// <summary>上位置</summary>
			internal int top = -1;
			/// <summary>右位置</summary>
			internal int right = -1;
			/// <summary>下位置</summary>
			internal int bottom = -1;
		}

		/// <summary>
		/// HH_POPUP情報クラス
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class HH_POPUP{
			/// <summary>HH_POPUPのサイズ</summary>
			internal int cbStruct = 0;
			/// <summary>インスタンスハンドル</summary>
			internal int hinst = 0;
			/// <summary>16ビット文字列バッファのヘルプ識別子</summary>
			internal uint idString = 0;
			/// <summary>テキストバッファのポインタ</summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			internal string pszText = String.Empty;
			/// <summary>ポップアップウィンドウが出現する座標</summary>
			internal HH_Point pt = new HH_Point();
			/// <summary>テキストの前景色。-1を指定すると、デフォルトの色を使う。</summary>
			internal int clrForeground = -1;
			/// <summary>テキスト背景色。-1を指定すると、デフォルトの色を使う。</summary>
			internal int clrBackground = -1;
			/// <summary>テキストと境界線との上下左右のマージンのピクセル数</summary>
			internal HH_Rect rcMargins = new HH_Rect();
			/// <summary>テキスト表示に使用するフォント</summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			internal string pszFont = String.Empty;
		}
	}
}
