/*
 * Validates user input and finds network ports that are already in use. The text checks (digits,
 * character sets, path and file names, character and byte lengths, full-width or half-width text)
 * are independent predicates. The IP helpers parse and compare addresses, and they test whether a
 * start and an end address lie within a given count of each other, branching to IPv4 or IPv6 logic
 * by address family. CheckPort first scans active TCP listeners through IPGlobalProperties. On
 * operating systems that pass its version test, it then reads the native IPv6 TCP table through
 * GetExtendedTcpTable. Requested ports found in use are merged into one list, which stays null
 * when none are found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using NetworkCommonUtility.Exceptions;

namespace NetworkCommonUtility.Class {
  //--------------------------------------
  /// <summary>
  /// チェック処理クラス
  /// </summary>
  //--------------------------------------
  public class CheckUtil {

    // 自クラスで使用する定数
    private const string numericRegex = @"^[0-9]+$";
    private const string invalidCharsRegex = @"[~!@#$%^&*()\[\]{}/;'""|\\]";
    /// <summary>
    /// Character-class body, not a full pattern: IsRegMatch wraps it in ^[...]+$, giving one or
    /// more ASCII letters or digits.
    /// </summary>
    private const string alphaNumericRegex = @"a-zA-Z0-9";
    /// <summary>
    /// Range from '!' to '~', which covers printable ASCII without the space character.
    /// </summary>
    private const string alphaNumSpRegex = @"!-~";

#region DLLインポート
    /// <summary>
    /// Windows address-family value selecting IPv6 rows in the extended table calls.
    /// </summary>
    private const int AF_INET6 = 23;
    /// <summary>
    /// Success result of GetExtendedTcpTable and GetExtendedUdpTable; any other value is treated as
    /// failure.
    /// </summary>
    private const int NO_ERROR = 0;

    // DLLのインポート
    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern int GetExtendedTcpTable( IntPtr pTcpTable
                                                 , ref int dwOutBufLen
                                                 , bool sort
                                                 , int ipVersion
                                                 , TCP_TABLE_CLASS tblClass
                                                 , int reserved);

    /// <summary>
    /// The UDP counterpart of the import above, called with the same two-step sizing pattern.
    /// </summary>
    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern int GetExtendedUdpTable( IntPtr pUdpTable
                                                 , ref int dwOutBufLen
                                                 , bool sort
                                                 , int ipVersion
                                                 , UDP_TABLE_CLASS tblClass
                                                 , int reserved);

    // テーブル定義用Enum
    private enum TCP_TABLE_CLASS {
      /// <summary>
      /// The implicit values 0 to 8 are passed straight to the native call, so the members must
      /// keep this order; TCP_TABLE_OWNER_PID_ALL asks for every IPv6 TCP row together with its
      /// owning process id.
      /// </summary>
      TCP_TABLE_BASIC_LISTENER,
      TCP_TABLE_BASIC_CONNECTIONS,
      TCP_TABLE_BASIC_ALL,
      TCP_TABLE_OWNER_PID_LISTENER,
      TCP_TABLE_OWNER_PID_CONNECTIONS,
      TCP_TABLE_OWNER_PID_ALL,
      TCP_TABLE_OWNER_MODULE_LISTENER,
      TCP_TABLE_OWNER_MODULE_CONNECTIONS,
      TCP_TABLE_OWNER_MODULE_ALL
    }

    /// <summary>
    /// Values 0 to 2 are passed to the native call, so the member order must not change.
    /// </summary>
    private enum UDP_TABLE_CLASS{
      UDP_TABLE_BASIC,
      UDP_TABLE_OWNER_MODULE,
      UDP_TABLE_OWNER_PID
    }

    // MIB体情報用
    [StructLayout(LayoutKind.Sequential)]
    internal class MIB_TCP6ROW_OWNER_PID{
      /// <summary>
      /// Field order and sizes match the native IPv6 TCP row: 16 address bytes, then 32-bit values,
      /// 56 bytes in all. CheckPortIPv6Tcp uses this size as the stride between rows.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      internal byte[] LocalAddr = new byte[16];
      internal int dwLocalScopeId;
      /// <summary>
      /// Holds the port in network byte order in its low two bytes; convertPortNo swaps those bytes
      /// before comparison.
      /// </summary>
      internal int dwLocalPort;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      internal byte[] RemoteAddr = new byte[16];
      internal int dwRemoteScopeId;
      internal int dwRemotePort;
      internal int State;
      internal int dwOwningPid;
    }

    /// <summary>
    /// Native IPv6 UDP row with owner process id: a 16-byte address followed by scope id, port and
    /// process id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class MIB_UDP6ROW_OWNER_PID{
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      internal byte[] LocalAddr = new byte[16];
      internal int dwLocalScopeId;
      internal int dwLocalPort;
      internal int dwOwningPid;
    }
#endregion

    //--------------------------------------
    // public static open
    //--------------------------------------

    #region 数値チェック
    /// <summary>
    /// 数値チェック
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsNumeric(String value) {
      // Accepts only one or more ASCII digits, so "" and "-1" fail while "007" passes. A null
      // value throws from Regex.IsMatch.
      return Regex.IsMatch(value, numericRegex);
    }

    /// <summary>
    /// 数値チェック(範囲指定あり)
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <param name="min">最小値</param>
    /// <param name="max">最大値</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean CheckNumRange(int value, int min, int max) {
      // 最大値
      if (max < value) {
        // Both bounds are inclusive. With min 1 and max 65535, the value 65535 passes and 65536
        // fails here.
        return false;
      }
      // 最小値
      if (min > value) {
        return false;
      }
      return true;
    }
    #endregion 数値チェック

    #region 不正文字チェック
    /// <summary>
    /// 不正文字チェック
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsPermittedString(String value) {
      Boolean result = true;
      if (Regex.IsMatch(value, invalidCharsRegex)) {
        result = false;
      }
      return result;
    }
    #endregion

    #region パスチェック
    /// <summary>
    /// パスチェック
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <returns>
    /// チェック結果
    /// true : 問題なし
    /// false : 使用不可文字使用()
    /// </returns>
    public Boolean IsPathString(String value) {
      // Any single character from the framework's invalid-path set makes the string fail. An empty
      // string passes because nothing is found, while a null value throws at IndexOf.
      char[] invalidChars = System.IO.Path.GetInvalidPathChars();

      Boolean result = true;
      foreach (char invalidChar in invalidChars) {
        if (value.IndexOf(invalidChar) > -1) {
          result = false;
          break;
        }
      }

      return result;
    }
    #endregion

    #region ファイルチェック
    /// <summary>
    /// ファイルチェック(フォルダ付)
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <returns>
    /// チェック結果
    /// true : 問題なし
    /// false : 使用不可文字使用()
    /// </returns>
    public Boolean IsFileString(String value) {
      // The whole string must pass the path check first. Only then is the final name part from
      // GetFileName checked against the stricter file-name set, so separators in the folder part
      // are allowed.
      Boolean result = IsPathString(value);
      if (result) {
        String fileName = System.IO.Path.GetFileName(value);

        char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
        foreach (char invalidChar in invalidChars) {
          if (fileName.IndexOf(invalidChar) > -1) {
            result = false;
            break;
          }
        }
      }

      return result;
    }
    #endregion

    #region 片方のみの正規表現にマッチするかどうかの判定
    /// <summary>
    /// 片方のみの正規表現にマッチするかどうか
    /// </summary>
    /// <param name="value">入力文字列</param>
    /// <param name="regString">正規表現</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsRegMatch(String value, String regString) {
      // A null or empty set body returns false without running any regular expression.
      if (String.IsNullOrEmpty(regString)) {
        return false;
      }

      // regString becomes the body of a character class, so "a-zA-Z0-9" gives ^[a-zA-Z0-9]+$.
      // Every character must be in the set, and an empty value fails because + needs at least one
      // character.
      String regexElement = String.Format(@"^[{0}]+$", regString);

      return Regex.IsMatch(value, regexElement);
    }
    /// <summary>
    /// 半角英数のみかどうか
    /// </summary>
    /// <param name="value">入力文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsAlphaNumeric(String value) {
      // Letters and digits only; spaces, symbols and full-width characters fail.
      return IsRegMatch(value, alphaNumericRegex);
    }

    /// <summary>
    /// 半角英数記号のみかどうか
    /// </summary>
    /// <param name="value">入力文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsAlphaNumSp(String value) {
      // Any printable ASCII character except the space passes; a single space anywhere fails.
      return IsRegMatch(value, alphaNumSpRegex);
    }

    #endregion

    #region 全角半角のみかどうか
    /// <summary>
    /// 文字列のバイト数を取得する
    /// （全角は2バイト、半角は1バイトで計算）
    /// </summary>
    /// <param name="value">文字列</param>
    /// <returns>バイト数</returns>
    public int getByteLength(String value) {
      // Counts bytes in the system default code page. On a double-byte code page, a full-width
      // character counts 2 and an ASCII character counts 1, so results depend on the machine's
      // code page.
      return System.Text.Encoding.Default.GetByteCount(value);
    }

    /// <summary>
    /// 全角のみかどうか
    /// </summary>
    /// <param name="value">入力文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsWide(String value) {
      if (String.IsNullOrEmpty(value)) {
        return false;
      }

      Boolean isCheck = true;
      // Each character is encoded on its own. One whose byte count equals its length of 1 is
      // single-byte and sets the result to false. The loop does not stop early, so later
      // characters are still encoded but cannot change a false back.
      for (int i = 0, length = value.Length; i < length; i++) {
        String tmpStr = value.Substring(i, 1);
        if (getByteLength(tmpStr) == tmpStr.Length) {
          isCheck = false;
        }
      }
      return isCheck;
    }

    /// <summary>
    /// 半角のみかどうか
    /// </summary>
    /// <param name="value">入力文字列</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean IsHalf(String value) {
      if (String.IsNullOrEmpty(value)) {
        return false;
      }

      // Equal totals mean no character needed more than one byte: "abc" is 3 bytes for 3
      // characters, while adding one full-width character on a double-byte code page makes it 5
      // bytes for 4.
      return (value.Length == getByteLength(value));
    }
    #endregion

    #region 桁数チェック
    /// <summary>
    /// 桁数チェック
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <param name="min">最小桁数</param>
    /// <param name="max">最大桁数</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean CheckLength(String value, int min, int max) {
      // マイナスチェック
      if (min < 0 || max < 0 || min > max) {
        // Negative bounds, or a minimum above the maximum, reject every value.
        return false;
      }

      // A maximum of 0 means the field must be empty, and null counts as empty here. Below this
      // point, value must be non-null because its Length is read.
      if (max == 0) {
        if (String.IsNullOrEmpty(value)) {
          return true;
        }
        return false;
      }

      // With min 1 and max 8, "abc" has length 3 and passes, "" has length 0 and fails the
      // minimum, and a 9-character string fails the maximum.
      int length = value.Length;
      if (max < length) {
        return false;
      }
      if (min > length) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// バイト数チェック
    /// </summary>
    /// <param name="value">対象文字列</param>
    /// <param name="min">最小バイト数</param>
    /// <param name="max">最大バイト数</param>
    /// <returns>
    /// チェック結果
    /// true : OK
    /// false : NG
    /// </returns>
    public Boolean CheckByteLength(String value, int min, int max) {
      // マイナスチェック
      if (min < 0 || max < 0 || min > max) {
        return false;
      }

      // Same empty-only rule as CheckLength when the maximum is 0.
      if (max == 0) {
        if (String.IsNullOrEmpty(value)) {
          return true;
        }
        return false;
      }

      // Uses the code-page byte count, so on a double-byte code page two full-width characters
      // count 4 and fail a maximum of 3, though their length is only 2.
      int length = getByteLength(value);
      if (max < length) {
        return false;
      }
      if (min > length) {
        return false;
      }
      return true;
    }
    #endregion

    #region IPアドレス
    /// <summary>
    /// IPアドレスチェック
    /// </summary>
    /// <param name="addrStr">IPアドレス文字列</param>
    /// <returns>
    /// チェック結果
    /// true : IPアドレスフォーマットOK
    /// false : IPアドレスフォーマットNG
    /// </returns>
    public Boolean IsIpAddr(String addrStr) {
      IPAddress tmpIpAddr;
      // Accepts any text IPAddress.TryParse accepts, for both IPv4 and IPv6.
      return IPAddress.TryParse(addrStr, out tmpIpAddr);
    }

    /// <summary>
    /// IPアドレス比較
    /// </summary>
    /// <param name="startAddrStr">IPアドレス文字列(範囲の先頭側)</param>
    /// <param name="endAddrStr">IPアドレス文字列(範囲の後方側)</param>
    /// <returns>
    /// 比較結果
    /// 0 : 等しい
    /// 1 : startAddrStr > endAddrStr
    /// -1 : startAddrStr < endAddrStr
    /// </returns>
    public int CompIpAddr(String startAddrStr, String endAddrStr) {
      IPAddress startAddr = new IPAddress(0);
      IPAddress endAddr = new IPAddress(0);
      // Text that does not parse counts as 0.0.0.0.
      if (!IPAddress.TryParse(startAddrStr, out startAddr)) startAddr = new IPAddress(0);
      if (!IPAddress.TryParse(endAddrStr, out endAddr)) endAddr = new IPAddress(0);

      byte[] startBytes = startAddr.GetAddressBytes();
      byte[] endBytes = endAddr.GetAddressBytes();
      int resultComp = startBytes.Length.CompareTo(endBytes.Length);
      for (int index = 0; resultComp == 0 && index < startBytes.Length; index++) {
        resultComp = Math.Sign(startBytes[index].CompareTo(endBytes[index]));
      }
      return resultComp;
    }

    /// <summary>
    /// IPアドレス(v4)比較
    /// </summary>
    /// <param name="startAddrStr">IPアドレス(IPv4アドレス)文字列(範囲の先頭側)</param>
    /// <param name="endAddrStr">IPアドレス(IPv4アドレス)文字列(範囲の後方側)</param>
    /// <returns>
    /// 比較結果
    /// 0 : 等しい
    /// 1 : startAddrStr > endAddrStr
    /// -1 : startAddrStr < endAddrStr
    /// </returns>
    public int CompIpAddrv4(String startAddrStr, String endAddrStr) {
      int resultComp = 0;
      for (int index = 0; index < 4; index++) {
        // Both strings are split again on every call and each part is converted to UInt16, so both
        // need at least four dot-separated numeric parts or the conversion or indexing throws.
        if (Convert.ToUInt16(startAddrStr.Split('.')[index])
          < Convert.ToUInt16(endAddrStr.Split('.')[index])) {
          resultComp = -1;
          break;
        }
        if (Convert.ToUInt16(startAddrStr.Split('.')[index])
          > Convert.ToUInt16(endAddrStr.Split('.')[index])) {
          resultComp = 1;
          break;
        }
      }
      return resultComp;
    }

    /// <summary>
    /// アドレス範囲指定可能チェック
    /// </summary>
    /// <param name="count">範囲としてチェックしたい数字</param>
    /// <param name="startAddrStr">IPアドレス文字列(範囲の先頭側)</param>
    /// <param name="endAddrStr">IPアドレス文字列(範囲の後方側)</param>
    /// <returns>
    /// 指定チェック結果
    /// true : 指定可能な範囲
    /// false : 指定不可能な範囲
    /// </returns>
    public bool CheckAddrCount(int count, String startAddrStr, String endAddrStr) {
      // A count below 1 can never hold a range, so it fails before any parsing.
      if (count < 1) {
        return false;
      }

      // 先にIPアドレスとして正しいかどうかチェック
      IPAddress startAddr;
      if (!IPAddress.TryParse(startAddrStr, out startAddr)) {
        return false;
      }

      IPAddress endAddr;
      if (!IPAddress.TryParse(endAddrStr, out endAddr)) {
        return false;
      }

      // Mixing an IPv4 and an IPv6 address is never a valid range.
      if (startAddr.AddressFamily != endAddr.AddressFamily) {
        return false;
      }

      // The IPv4 check works on the parsed addresses' dotted text (a short form such as "10.1"
      // becomes "10.0.0.1"), while the IPv6 check also gets the parsed addresses for their type
      // tests.
      if (startAddr.AddressFamily == AddressFamily.InterNetwork){
        return checkAddrCountV4(count, startAddr.ToString(), endAddr.ToString());
      } else if (startAddr.AddressFamily == AddressFamily.InterNetworkV6) {
        return checkAddrCountV6(count, startAddr, endAddr, startAddrStr, endAddrStr);
      }

      // Any other address family is rejected.
      return false;
    }

    /// <summary>
    /// アドレス範囲指定可能チェック(V4)
    /// </summary>
    /// <param name="count">範囲としてチェックしたい数字</param>
    /// <param name="startAddrStr">IPアドレス文字列(範囲の先頭側)</param>
    /// <param name="endAddrStr">IPアドレス文字列(範囲の後方側)</param>
    /// <returns>
    /// 指定チェック結果
    /// true : 指定可能な範囲
    /// false : 指定不可能な範囲
    /// </returns>
    private bool checkAddrCountV4(int count, String startAddrStr, String endAddrStr) {
      // 文字列として取れるか確認する
      String[] startAddrValues = startAddrStr.Split('.');
      String[] endAddrValues = endAddrStr.Split('.');

      // 一回数値型に変換してから各要素でチェックする
      Int32 startAddrValue1 = Convert.ToInt32(startAddrValues[0]);
      Int32 startAddrValue2 = Convert.ToInt32(startAddrValues[1]);
      Int32 startAddrValue3 = Convert.ToInt32(startAddrValues[2]);
      Int32 startAddrValue4 = Convert.ToInt32(startAddrValues[3]);
      Int32 endAddrValue1 = Convert.ToInt32(endAddrValues[0]);
      Int32 endAddrValue2 = Convert.ToInt32(endAddrValues[1]);
      Int32 endAddrValue3 = Convert.ToInt32(endAddrValues[2]);
      Int32 endAddrValue4 = Convert.ToInt32(endAddrValues[3]);

      // 上位側のアドレスは別の値なら対象外なのでFALSE
      if (startAddrValue1 != endAddrValue1 || startAddrValue2 != endAddrValue2) {
        return false;
      }

      // 上位から３番目のアドレスの差が指定数で収まる範囲を超えているならFALSE
      if (Math.Abs(endAddrValue3 - startAddrValue3) > Math.Ceiling(Convert.ToDecimal(count) / 255)) {
        // The third octets may differ by at most the rounded-up value of count / 255. For count 10
        // that limit is 1, and for count 300 it is 2.
        return false;
      }

      // 上位から３番目のアドレスが等しいか調査
      if (startAddrValue3 == endAddrValue3) {
        // 第４項目の差が指定数以上ならFALSE
        return (Math.Abs(endAddrValue4 - startAddrValue4) < count);
      }else if (startAddrValue3 > endAddrValue3) {
        // 最後のアドレス計算
        return (startAddrValue4 - endAddrValue4 + (Math.Abs(endAddrValue3 - startAddrValue3) * 256) < count);
      } else if (startAddrValue3 < endAddrValue3) {
        // 最後のアドレス計算
        return (endAddrValue4 - startAddrValue4 + (Math.Abs(endAddrValue3 - startAddrValue3) * 256) < count);
      }
      return false;
    }

    /// <summary>
    /// アドレス範囲指定可能チェック(V6)
    /// </summary>
    /// <param name="count">範囲としてチェックしたい数字</param>
    /// <param name="startAddr">IPアドレス(範囲の先頭側)</param>
    /// <param name="endAddr">IPアドレス(範囲の後方側)</param>
    /// <param name="startAddrStr">IPアドレス文字列(範囲の先頭側)</param>
    /// <param name="endAddrStr">IPアドレス文字列(範囲の後方側)</param>
    /// <returns>
    /// 指定チェック結果
    /// true : 指定可能な範囲
    /// false : 指定不可能な範囲
    /// </returns>
    private bool checkAddrCountV6(int count, IPAddress startAddr, IPAddress endAddr, 
                                  String startAddrStr, String endAddrStr) {
      // 先頭アドレスが終端アドレスの属性調査
      if (startAddr.IsIPv6LinkLocal != endAddr.IsIPv6LinkLocal ||
          startAddr.IsIPv6Multicast != endAddr.IsIPv6Multicast ||
          startAddr.IsIPv6SiteLocal != endAddr.IsIPv6SiteLocal) {
        // Both addresses must agree on link-local, multicast and site-local, so a range never
        // spans two of those kinds.
        return false;
      }

      // アドレス先頭部分が等しいか調査
      if (getAddrPrefix(startAddr.ToString()) != getAddrPrefix(endAddr.ToString())) {
        // Everything up to the last colon of the normalized text must match, so only the final
        // group may differ. For example, fe80::5 and fe80::9 both give the prefix fe80::.
        return false;
      }

      // アドレス文字列からスコープ識別子を除外
      String startAddrStrTmp = startAddrStr;
      String endAddrStrTmp = endAddrStr;
      // The scope suffix from % onward is dropped from the raw input text, so fe80::5%12 becomes
      // fe80::5 before the prefix is removed.
      if (startAddrStrTmp.IndexOf('%') > 0) {
        startAddrStrTmp = startAddrStrTmp.Remove(startAddrStrTmp.IndexOf('%'));
      }
      if (endAddrStrTmp.IndexOf('%') > 0) {
        endAddrStrTmp = endAddrStrTmp.Remove(endAddrStrTmp.IndexOf('%'));
      }

      // アドレス文字列から共通の先頭部分を除外
      startAddrStrTmp = startAddrStrTmp.Replace(getAddrPrefix(startAddrStrTmp), @"");
      // Removing the prefix leaves only the last group, so fe80::5 becomes 5.
      endAddrStrTmp = endAddrStrTmp.Replace(getAddrPrefix(endAddrStrTmp), @"");

      // 数値化
      if (String.IsNullOrEmpty(startAddrStrTmp)) {
        // An address ending in a colon leaves nothing after the prefix, and that is treated as 0.
        // Then, with count 5, the last groups 5 and 9 differ by 4 and the range passes.
        startAddrStrTmp = "0";
      }
      if (String.IsNullOrEmpty(endAddrStrTmp)) {
        endAddrStrTmp = "0";
      }

      // 差分調査
      return (Math.Abs(Convert.ToInt32(endAddrStrTmp, 16) - Convert.ToInt32(startAddrStrTmp, 16)) < count);
    }

    /// <summary>
    /// アドレス文字列からプレフィックス(最後の":"含む)を抜いた文字列を返す
    /// </summary>
    /// <param name="addrStr">アドレス文字列</param>
    /// <returns>プレフィックス文字列</returns>
    private String getAddrPrefix(String addrStr) {
      // Joins every colon-separated part except the last, each followed by a colon. fe80::1 splits
      // into fe80, an empty part and 1, and yields fe80::. Text without a colon yields an empty
      // string.
      String[] addrStrArray = addrStr.Split(':');
      StringBuilder sb = new StringBuilder();
      for (int index = 0, length = addrStrArray.Length - 1; index < length; index++) {
        sb.Append(addrStrArray[index]);
        sb.Append(":");
      }
      return sb.ToString();
    }
    #endregion

    #region ポート番号
    /// <summary>
    /// 指定したIPアドレス上で使用中のIPv4ポート番号を取得する
    /// </summary>
    /// <param name="checkAddr">IPアドレス(IPv4)</param>
    /// <param name="isIpCheck">IPアドレスチェックどうか</param>
    /// <param name="portNos">検査するポート番号(リスト)</param>
    /// <returns>確保失敗したポート番号(リスト)</returns>
    private IList<int> CheckPortIPv4(String checkAddr, bool isIpCheck, IList<int> portNos) {
      // Stays null until a match is found, so callers get null rather than an empty list when no
      // requested port is listening.
      IList<int> errList = null; // 返り値一覧
      IPGlobalProperties ipGlobal = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();

      // Only active TCP listeners are scanned. When isIpCheck is set, a listener counts only if
      // its address text equals checkAddr exactly or it listens on every address.
      IPEndPoint[] ipInfoArry = ipGlobal.GetActiveTcpListeners();
      foreach (IPEndPoint ipInfo in ipInfoArry) {
        if (isIpCheck && checkAddr != ipInfo.Address.ToString() && !IPAddress.Any.Equals(ipInfo.Address)) {
          continue;
        }
        foreach (int portNo in portNos) {
          if (portNo == ipInfo.Port) {
            if (errList == null) {
              // ポート確保に失敗している場合のみ、エラーポート番号リストを生成
              errList = new List<int>();
            }
            // Contains keeps each port once, even when several listeners use it on different
            // addresses.
            if (!errList.Contains(portNo)) {
              // ポート確保に失敗しているポートがあれば追加
              errList.Add(portNo);
            }
          }
        }
      }

      return errList;
    }

    /// <summary>
    /// IPv6アドレス準構造体のバイト配列から、文字列を取得する
    /// </summary>
    /// <param name="addrByte">バイト配列</param>
    /// <param name="scopeId">スコープ識別子</param>
    /// <returns>IPv6アドレス文字列</returns>
    private String convertStructToIPv6Str(byte[] addrByte, int scopeId) {
      // Builds the address from the 16 raw bytes and applies the row's scope id, so the text can
      // be compared with the normalized address from CheckPort.
      IPAddress addr = new IPAddress(addrByte);
      addr.ScopeId = scopeId;
      return addr.ToString();
    }

    /// <summary>
    /// 構造体に登録されているビッグエンディアンのポート番号を変換する
    /// </summary>
    /// <param name="portNo">ポート番号</param>
    /// <returns>変換後のポート番号</returns>
    private int convertPortNo(int portNo) {
      // Swaps the two low bytes. Port 80 stored as 20480 gives 20480 / 256 + 0 = 80. Port 8080
      // stored as 36895 gives 144 + 31 * 256 = 8080.
      return portNo / 256 + (portNo % 256) * 256;
    }

    /// <summary>
    /// 指定したIPアドレス上で使用中のIPv6ポート番号を取得する
    /// </summary>
    /// <param name="checkAddr">IPアドレス(IPv6)</param>
    /// <param name="isIpCheck">IPアドレスチェックどうか</param>
    /// <param name="errList">返り値に使用するエラーポートリスト</param>
    /// <param name="portNos">検査するポート番号(リスト)</param>
    /// <returns>確保失敗したポート番号(リスト)</returns>
    private IList<int> CheckPortIPv6(String checkAddr, bool isIpCheck, IList<int> errList, IList<int> portNos) {
      // Takes the list from the IPv4 scan and extends it, so the result merges both scans; only
      // the TCP table is read here.
      IList<int> tmpErrList = errList;

      // TCPのみ調査する
      tmpErrList = CheckPortIPv6Tcp(checkAddr, isIpCheck, tmpErrList, portNos);

      return tmpErrList;
    }
    
    /// <summary>
    /// 指定したIPアドレス上で使用中のTCPのIPv6ポート番号を取得する
    /// </summary>
    /// <param name="checkAddr">IPアドレス(IPv6)</param>
    /// <param name="isIpCheck">IPアドレスチェックどうか</param>
    /// <param name="errList">返り値に使用するエラーポートリスト</param>
    /// <param name="portNos">検査するポート番号(リスト)</param>
    /// <returns>確保失敗したポート番号(リスト)</returns>
    private IList<int> CheckPortIPv6Tcp(String checkAddr, bool isIpCheck, IList<int> errList, IList<int> portNos) {
      // 返り値付け替え
      IList<int> tmpErrList = errList;

      IntPtr buffer = IntPtr.Zero;
      // The first GetExtendedTcpTable call passes a zero pointer and a size of 0, so it only
      // writes the required byte count into bufferSize.
      int bufferSize = 0;

      // 必要な領域を確認
      GetExtendedTcpTable(
         buffer,
         ref bufferSize,
         false,
         AF_INET6,
         TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL,
         0);

      // バッファ確保
      buffer = Marshal.AllocCoTaskMem(bufferSize);
      // The buffer is freed in finally whether the scan succeeds, finds nothing or throws.
      try {
        // A required size of 0 skips the scan and returns the incoming list unchanged.
        if (bufferSize > 0) {
          // 情報取得を実行する
          if (GetExtendedTcpTable(
            buffer,
            ref bufferSize,
            false,
            AF_INET6,
            TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL,
            0) == NO_ERROR) {

            // 先頭4バイトが構造体数を格納しているので取得
            int GetTcp6TableDescriberWidth = 4;

            // The table starts with a 32-bit row count. Rows follow at offset 4, each 56 marshaled
            // bytes long, so row 2 starts at byte 4 + 2 * 56 = 116.
            int rowNumber = Marshal.ReadInt32(buffer);

            for (int rowCount = 0; rowCount <= rowNumber - 1; rowCount++) {
              // 各構造体ごとに取り出し場所を変える(先頭の構造体数部分は飛ばす)
              IntPtr rowPtr = new IntPtr(buffer.ToInt64() + GetTcp6TableDescriberWidth + (rowCount * Marshal.SizeOf(typeof(MIB_TCP6ROW_OWNER_PID))));

              // 構造体にマーシャリング
              MIB_TCP6ROW_OWNER_PID owner = new MIB_TCP6ROW_OWNER_PID();
              owner = (MIB_TCP6ROW_OWNER_PID)Marshal.PtrToStructure(rowPtr, typeof(MIB_TCP6ROW_OWNER_PID));

              // When filtering, a row must match the full address text, including any scope
              // suffix, or listen on every address, or it is skipped before its port is read.
              if (isIpCheck && convertStructToIPv6Str(owner.LocalAddr, owner.dwLocalScopeId) != checkAddr
                  && !IPAddress.IPv6Any.Equals(new IPAddress(owner.LocalAddr))) {
                continue;
              }

              // ビッグエンディアンのポート番号を変換する
              int portNo = convertPortNo(owner.dwLocalPort);

              // Every requested port equal to the row's port is added once to the shared list,
              // which is created on the first match.
              foreach (int checkPortNo in portNos) {
                if (checkPortNo == portNo) {
                  if (tmpErrList == null) {
                    tmpErrList = new List<int>();
                  }
                  if (!tmpErrList.Contains(checkPortNo)) {
                    tmpErrList.Add(checkPortNo);
                  }
                }
              }
            }
          }else{
            // A failing second call throws NcuUserException instead of returning the ports
            // gathered so far.
            throw new Exceptions.NcuUserException("CheckPortIPv6Tcp:TCPテーブル取得失敗");
          }
        }
      } finally {
        // バッファ開放
        Marshal.FreeCoTaskMem(buffer);
      }

      return tmpErrList;
    }

    /// <summary>
    /// 指定したIPアドレス上で使用中のUDPのIPv6ポート番号を取得する
    /// </summary>
    /// <param name="checkAddr">IPアドレス(IPv6)</param>
    /// <param name="isIpCheck">IPアドレスチェックどうか</param>
    /// <param name="errList">返り値に使用するエラーポートリスト</param>
    /// <param name="portNos">検査するポート番号(リスト)</param>
    /// <returns>確保失敗したポート番号(リスト)</returns>
    private IList<int> CheckPortIPv6Udp(String checkAddr, bool isIpCheck, IList<int> errList, IList<int> portNos) {
      // 返り値の付け替え
      IList<int> tmpErrList = errList;

      IntPtr buffer = IntPtr.Zero;
      int bufferSize = 0;

      // 必要領域を取得する
      GetExtendedUdpTable(
         buffer,
         ref bufferSize,
         false,
         AF_INET6,
         UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID,
         0);

      // Same two-call sizing as the TCP scan: the first call above only reports the size needed.
      buffer = Marshal.AllocCoTaskMem(bufferSize);

      try {

        if (bufferSize > 0) {

          // 情報取得を実行する
          if (GetExtendedUdpTable(
            buffer,
            ref bufferSize,
            false,
            AF_INET6,
            UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID,
            0) == NO_ERROR) {

            // 先頭4バイトが構造体数を格納しているので取得
            int GetTcp6TableDescriberWidth = 4;

            int rowNumber = Marshal.ReadInt32(buffer);

            for (int rowCount = 0; rowCount <= rowNumber - 1; rowCount++) {
              // 各構造体ごとに取り出し場所を変える(先頭の構造体数部分は飛ばす)
              IntPtr rowPtr = new IntPtr(buffer.ToInt64() + GetTcp6TableDescriberWidth + (rowCount * Marshal.SizeOf(typeof(MIB_TCP6ROW_OWNER_PID))));

              // 構造体にマーシャリング
              MIB_TCP6ROW_OWNER_PID owner = new MIB_TCP6ROW_OWNER_PID();
              owner = (MIB_TCP6ROW_OWNER_PID)Marshal.PtrToStructure(rowPtr, typeof(MIB_TCP6ROW_OWNER_PID));

              if(isIpCheck && convertStructToIPv6Str(owner.LocalAddr, owner.dwLocalScopeId) != checkAddr){
                continue;
              }

              int portNo = convertPortNo(owner.dwLocalPort);

              foreach (int checkPortNo in portNos) {
                if (checkPortNo == portNo) {
                  if (tmpErrList == null) {
                    tmpErrList = new List<int>();
                  }
                  if (!tmpErrList.Contains(checkPortNo)) {
                    tmpErrList.Add(checkPortNo);
                  }
                }
              }
            }
          } else {
            // A failing read of the UDP table throws NcuUserException, and the buffer is still
            // freed in finally.
            throw new Exceptions.NcuUserException("CheckPortIPv6Udp:UDPテーブル取得失敗");
          }
        }
      } finally {
        // バッファ開放
        Marshal.FreeCoTaskMem(buffer);
      }

      return tmpErrList;
    }

    /// <summary>
    /// ポート番号チェック
    /// </summary>
    /// <param name="ipAddrStr">チェックするIPアドレス(指定がなければすべてのアドレスを調査)</param>
    /// <param name="portNos">調べたいポート番号一覧</param>
    /// <returns>すでに使用されているポートの番号</returns>
    public IList<int> CheckPort(String ipAddrStr, IList<int> portNos) {
      // A null or empty list of ports returns null without scanning anything.
      if (portNos == null || portNos.Count < 1) {
        return null;
      }

      // Stays null unless some requested port is found in use by either scan.
      IList<int> retList = null; // チェック結果(既に使われているポート)
      Boolean isIpCheck = false;
      Boolean isIpv6Check = false;
      String checkAddrStr = null;

      // チェックするIPアドレス
      IPAddress checkAddr;
      if (!String.IsNullOrEmpty(ipAddrStr)) {
        isIpCheck = true;
        // The text is parsed once, and its normalized form is what both scans compare against.
        // Text that does not parse throws NcuUserException with the given address.
        if (IPAddress.TryParse(ipAddrStr, out checkAddr)) {
          // IPv6のサイトローカル・マルチキャスト・リンクローカルはIPv4の調査を行わない
          if (checkAddr.IsIPv6SiteLocal || checkAddr.IsIPv6Multicast || checkAddr.IsIPv6LinkLocal) {
            // Site-local, multicast and link-local IPv6 addresses skip the IPv4 listener scan
            // entirely.
            isIpv6Check = true;
          }
          checkAddrStr = checkAddr.ToString();
        } else {
          throw new Exceptions.NcuUserException(String.Format("不正なアドレス指定：{0}", ipAddrStr));
        }
      }

      // まずはIPv4のポートを探す
      if (!isIpv6Check) {
        retList = CheckPortIPv4(checkAddrStr, isIpCheck, portNos);

      }

      // IPv6対応OSかどうかの判定
      Boolean notOsCheckFlag = true;
      // Decides whether the IPv6 table may be read. Version 5.1 needs Service Pack 2 or later, 5.2
      // needs Service Pack 1 or later, and any later 5.x or any major version above 5 always
      // qualifies.
      OperatingSystem os = Environment.OSVersion;

      if (os.Platform == PlatformID.Win32NT) {
        Version ver = os.Version;
        if (ver.Major == 5) {            // Windows XP
          String osServicePackStr = os.ServicePack;
          if (ver.Minor == 1) {
            // サービスパック確認(SP2以降)
            if (!String.IsNullOrEmpty(osServicePackStr) &&
                osServicePackStr.Contains("Service Pack ")) {
              // The number is taken from text such as "Service Pack 2", which gives 2. Text that
              // does not parse leaves spNum at 0, so the IPv6 scan is skipped.
              osServicePackStr = osServicePackStr.Replace("Service Pack ", "");
              int spNum = 0;
              Int32.TryParse(osServicePackStr, out spNum);
              if (spNum >= 2) {
                notOsCheckFlag = false;
              }
            }
          } else if (ver.Minor == 2) {  // Windows Server 2003 ( or Windows XP x64 )
            // サービスパック確認(SP1以降)
            if (!String.IsNullOrEmpty(osServicePackStr) &&
                osServicePackStr.Contains("Service Pack ")) {
              osServicePackStr = osServicePackStr.Replace("Service Pack ", "");
              int spNum = 0;
              Int32.TryParse(osServicePackStr, out spNum);
              if (spNum >= 1) {
                notOsCheckFlag = false;
              }
            }
          } else if (ver.Minor > 2) {
            notOsCheckFlag = false;
          }
        } else if (ver.Major > 5) {
          notOsCheckFlag = false;
        }
      }

      // IPv6対応OSならIPv6調査
      if (!notOsCheckFlag) {
        // The IPv4 result is passed in and extended, so ports from both scans end up in one list.
        retList = CheckPortIPv6(checkAddrStr, isIpCheck, retList, portNos);
      }

      return retList;
    }

    /// <summary>
    /// ポート番号チェック
    /// </summary>
    /// <param name="portNos">調べたいポート番号一覧</param>
    /// <returns>すでに使用されているポートの番号</returns>
    public IList<int> CheckPort(IList<int> portNos) {
      // A null address turns off address filtering, so a requested port in use on any local
      // address is reported.
      return CheckPort(null, portNos);
    }
    #endregion

  }
}
