using System;

namespace NetworkCommonUtility.Exceptions {
  /// <summary>
  /// 共通ユーティリティユーザ例外クラス
  /// </summary>
  public class NcuUserException : Exception {

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="message">例外メッセージ</param>
    public NcuUserException(String message) : base(message) {
    }

  }
}
