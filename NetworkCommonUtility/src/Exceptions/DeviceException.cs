/*
 * Exception that pairs a message with the MonApiReturnValue returned by a device call, exposed
 * read-only through MonRetValue so handlers can branch on the returned code.
 */
using System;

using NetworkCommonUtility.Class.Codes;

namespace NetworkCommonUtility.Exceptions
{
  /// <summary>
  /// デバイス共通ユーザ例外クラス
  /// </summary>
  public class DeviceException:Exception
  {
    /// <summary>戻り値</summary>
    private MonApiReturnValue monRetValue;
    /// <summary>
    /// 戻り値プロパティ
    /// </summary>
    public MonApiReturnValue MonRetValue
    {
      get { return this.monRetValue; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="message">例外メッセージ</param>
    /// <param name="monRetValue">戻り値</param>
    public DeviceException(String message, MonApiReturnValue monRetValue)
      : base(message)
    {
      this.monRetValue = monRetValue;
    }

  }
}
