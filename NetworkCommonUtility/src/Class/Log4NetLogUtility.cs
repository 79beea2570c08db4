/*
 * Wraps a Log4Manager so callers can log at five levels, configure log4net from an XML file,
 * select the current logger and send output to another file. Every method forwards to the manager
 * only when one exists. The parameterless constructor always creates a manager, but a null logger
 * name leaves it null. In that case every call does nothing and IsLog4netExist returns false.
 */
using NetworkCommonUtility.Class.Codes;


namespace NetworkCommonUtility.Class {
  /// <summary>
  /// Log4Netによるログ出力ユーティリティ
  /// (Log4Netのラッパークラス)
  /// </summary>
  public class Log4NetLogUtility {
    /// <summary>
    /// Null only when a constructor received a null logger name; every member checks it before use,
    /// so calls on such an instance are silently skipped.
    /// </summary>
    private Log4Manager manager;

    /// <summary>
    /// 引数なしのコンストラクタ
    /// </summary>
    public Log4NetLogUtility() {
      this.manager = new Log4Manager();
    }
    /// <summary>
    /// ロガー名指定時のコンストラクタ
    /// </summary>
    /// <param name="strLoggerName">ロガー名</param>
    public Log4NetLogUtility(string strLoggerName) {
      if (strLoggerName != null) {
        this.manager = new Log4Manager(strLoggerName);
      }
    }

    /// <summary>
    /// ロガー名とデフォルトの出力先を指定して作成する
    /// </summary>
    /// <param name="strLoggerName">ロガー名</param>
    /// <param name="appender">デフォルトの出力先</param>
    public Log4NetLogUtility(string strLoggerName, MamFileAppenders appender) {
      if (strLoggerName != null) {
        // The appender is handed to the manager as its default output target, together with the
        // logger name.
        this.manager = new Log4Manager(strLoggerName, appender);
      }
    }

    /// <summary>
    /// Fatalログ
    /// </summary>
    /// <param name="message"></param>
    public void PutFatalLog(string message) {
      if (manager != null) {
        manager.PutFatalLog(message);
      }
    }

    /// <summary>
    /// Errorログ
    /// </summary>
    /// <param name="message"></param>
    public void PutErrorLog(string message) {
      if (manager != null) {
        manager.PutErrorLog(message);
      }
    }

    /// <summary>
    /// Warnログ
    /// </summary>
    /// <param name="message"></param>
    public void PutWarnLog(string message) {
      if (manager != null) {
        manager.PutWarnLog(message);
      }
    }

    /// <summary>
    /// Infoログ
    /// </summary>
    /// <param name="message"></param>
    public void PutInfoLog(string message) {
      if (manager != null) {
        manager.PutInfoLog(message);
      }
    }

    /// <summary>
    /// Debugログ
    /// </summary>
    /// <param name="message"></param>
    public void PutDebugLog(string message) {
      if (manager != null) {
        manager.PutDebugLog(message);
      }
    }

    /// <summary>
    /// log4net への参照を持っているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsLog4netExist() {
      // With no manager this reports false without asking log4net at all.
      if (manager == null) {
        return false;
      }
      return manager.IsLog4netExist();
    }

    /// <summary>
    /// log4net の初期化
    /// </summary>
    /// <param name="XMLpath"></param>
    public void Configure(string XMLpath) {
      if (manager != null) {
        // A null path is ignored, and so is the whole call when there is no manager.
        if (XMLpath != null){
          this.manager.Configure(XMLpath);
        }
      }
    }

    /// <summary>
    /// 現在のロガーを取得する
    /// </summary>
    public void SetCurrentLogger() {
      if (manager != null) {
        this.manager.SetCurrentLogger();
      }
    }

    /// <summary>
    /// 出力先のファイル名を差し替える
    /// </summary>
    /// <param name="fileNm">ファイル名</param>
    public void ChangeOutput(string fileNm) {
      if (manager != null) {
        // fileNm is forwarded without checks, so null or empty names are left for the manager to
        // handle.
        this.manager.ChangeOutput(fileNm);
      }
    }
  }
}
