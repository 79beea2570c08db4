/*
 * Wraps a log4net-based logger for the driver behind static methods that share one lazily created
 * instance. InitLogs creates the instance, optionally configures it from an XML file, and points
 * output at NtdLog.log under a configured debug folder. Every Put method first calls the
 * parameterless InitLogs if no instance exists. ExitLog drops the instance, so the next log call
 * creates it again.
 */
using System;
using System.Text;

namespace NetworkTWAINDriver.Classes
{
    public class LogUtil
    {
        /// <summary>
        /// log4net訂製取得物件
        /// </summary>
        private NetworkCommonUtility.Class.Log4NetLogUtility log4Util;
        /// <summary>
        /// Shared by all the static methods; InitLogs sets it even when redirecting output fails,
        /// and only ExitLog clears it.
        /// </summary>
        private static LogUtil instance;

        public LogUtil()
        {
            log4Util = new NetworkCommonUtility.Class.Log4NetLogUtility(System.Enum.GetName(typeof(NetworkCommonUtility.Class.Codes.MamLoggerNames), NetworkCommonUtility.Class.Codes.MamLoggerNames.NtdLogger));            
        }
        /// <summary>
        /// Configures from the given XML file before InitLogs redirects the output.
        /// </summary>
        public LogUtil(string XMLpath)
        {
            log4Util = new NetworkCommonUtility.Class.Log4NetLogUtility(System.Enum.GetName(typeof(NetworkCommonUtility.Class.Codes.MamLoggerNames), NetworkCommonUtility.Class.Codes.MamLoggerNames.NtdLogger));
            if (log4Util != null)
            {
                log4Util.Configure(XMLpath);
            }
        }

        public static bool InitLogs()
        {
            // Returns true for any existing instance, so a second call, even one with an XML path,
            // neither reconfigures the logger nor checks the output again.
            if (instance != null)
            {
                return true;
            }

            bool ret = false;
            instance = new LogUtil();

            string dir = NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetUserRoot();
            string path = NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting("DirectryPath", "debug_path");
            string filename = "NtdLog.log";

            // Output is redirected only when log4net is available and a debug_path setting exists.
            // Otherwise the method returns false, yet the instance stays, so later calls report
            // true.
            if (instance.log4Util.IsLog4netExist() && !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(filename))
            {
                ret = true;
                // dir and path are joined with no separator between them, so dir must end with
                // one: dir "R\" and path "logs" give "R\logs\NtdLog.log".
                instance.log4Util.ChangeOutput(string.Format("{0}{1}\\{2}",dir, path, filename));
            }

            return ret;
        }

        /// <summary>
        /// xmlファイルを指定してログを出力可能に
        /// </summary>
        /// <param name="XMLpath"></param>
        /// <returns></returns>
        public static bool InitLogs(string XMLpath)
        {
            if (instance != null)
            {
                return true;
            }
            bool ret = false;
            instance = new LogUtil(XMLpath);
            string dir = NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetUserRoot();
            string path = NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting("DirectryPath", "debug_path");
            string filename = "NtdLog.log";

            if (instance.log4Util.IsLog4netExist() && !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(filename))
            {
                ret = true;
                instance.log4Util.ChangeOutput(string.Format("{0}{1}\\{2}", dir, path, filename));
            }

            return ret;
        }

        /// <summary>
        /// Needs an earlier InitLogs, because it reads instance. After it, a log call rebuilds the
        /// logger through the parameterless InitLogs, not the XML variant.
        /// </summary>
        public static void ExitLog()
        {
            instance.log4Util = null;
            instance = null;
        }

        public static void PutFatalLog(string message)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutFatalLog(message);
        }
        public static void PutFatalLog(Exception ex)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutFatalLog(getExceptionMessage(ex));
        }

        /// <summary>
        /// 例外オブジェクトから、エラー文字列を作成する
        /// </summary>
        /// <param name="ex">例外オブジェクト</param>
        /// <returns>エラー文字列</returns>
        private static string getExceptionMessage(Exception ex)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }

            // Only the exception's Message is logged, with no type, stack trace or inner
            // exception.
            StringBuilder stractMessage = new StringBuilder(ex.Message);
            
            return stractMessage.ToString();
        }

        public static void PutErrorLog(string message)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutErrorLog(message);
        }

        public static void PutWarnLog(string message)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutWarnLog(message);
        }

        public static  void PutInfoLog(string message)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutInfoLog(message);
        }

        public static void PutDebugLog(string message)
        {
            if (instance == null)
            {
                LogUtil.InitLogs();
            }
            instance.log4Util.PutDebugLog(message);
        }
    }
}
