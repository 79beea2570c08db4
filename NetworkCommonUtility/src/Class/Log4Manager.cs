/*
 * Loads a wrapper assembly from the folder of the executing assembly, builds one wrapper object by
 * reflection and forwards configuration, output changes and log messages to it by method name.
 * Every constructor stores the optional logger and appender names and then calls SetUpLog4Net,
 * which sets InitStatus. Every public call checks that status and does nothing unless setup
 * reached DLL_EXIST. All five log levels share one lock, so messages from different threads reach
 * the wrapper one at a time.
 */
using System;
using System.Reflection;
using System.IO;
using Log4Manager;
using NetworkCommonUtility.Class.Codes;

namespace NetworkCommonUtility.Class
{
	/// <summary>
	/// Log4Manager 的摘要描述。
	/// </summary>
	public class Log4Manager
	{
		#region 暫存
		/// <summary>
		/// 保存當前的Log使用狀態
		/// </summary>
		public Log4Codes.LOG_INIT_STATUS InitStatus;

		/// <summary>
		/// Log實體
		/// </summary>
		private Object logWrapper;
				
		/// <summary>
		/// 取物件用參數
		/// </summary>
		private Type wrapperClass;
		/// <summary>
		/// Most calls are looked up on this type and invoked against logWrapper.
		/// </summary>
		private Type wrapperInterface;

		/// <summary>
		/// 取物件用參數
		/// </summary>
		private string loggerName;
		/// <summary>
		/// Null unless the two-argument constructor set it; together with loggerName it picks which
		/// wrapper constructor overload is invoked.
		/// </summary>
		private string appenderName;
		#endregion

        /// <summary>
        /// Used only by the five Put*Log methods, so writes at different levels never overlap on
        /// one instance.
        /// </summary>
        private object lockObj = new object();

		#region (Constructor & 初始化)
		/// <summary>
		/// 建構
		/// </summary>
		public Log4Manager()
		{
			SetUpLog4Net();
		}


		/// <summary>
		/// 指定LoggerName
		/// </summary>
		/// <param name="strLoggerName">LoggerName</param>
		public Log4Manager( string strLoggerName )
		{
			this.loggerName = strLoggerName;
			SetUpLog4Net();
		}

		/// <summary>
		/// 指定LoggerName與Appender
		/// </summary>
		/// <param name="strLoggerName">LoggerName</param>
		/// <param name="appender">Appender</param>
		public Log4Manager( string strLoggerName, MamFileAppenders appender )
		{
			this.loggerName = strLoggerName;
			// Enum.GetName returns null for a value that is not a defined member, and setup then
			// falls back to the overload that takes only the logger name.
			this.appenderName = Enum.GetName(typeof(MamFileAppenders), appender);
			SetUpLog4Net();
		}


		/// <summary>
		/// 初始化
		/// </summary>
		private void SetUpLog4Net()
		{
			//確認檔案存在，確保是呼叫Log4Wrapper.dll
			string DLLpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Log4Codes.DLL_FILENAME;

			// A missing file leaves wrapperClass, wrapperInterface and logWrapper null and the status
			// DLL_NONE, so every later call is skipped.
			if( ! File.Exists( DLLpath ) )
			{
				this.InitStatus = Log4Codes.LOG_INIT_STATUS.DLL_NONE;
				return;
			}

			//動態呼叫dll
			try
			{
				// Any exception while loading the assembly, resolving the types or constructing
				// the wrapper ends in the catch with status LOG4NET_NONE. Passing true to GetType
				// makes a missing type throw instead of returning null.
				Assembly wrapperAssembly = Assembly.LoadFile( DLLpath );

				//初始化今後要使用的物件
				this.wrapperInterface				= wrapperAssembly.GetType( Log4Codes.TYPE_INTERFACE, true );
				this.wrapperClass				= wrapperAssembly.GetType( Log4Codes.TYPE_CLASS, true );

				//建立物件
				if( this.wrapperClass != null )
				{
					// The overload depends on which names are set. With neither set, the
					// parameterless constructor runs. With only loggerName set, one string is
					// passed. With appenderName set, two are passed. For example, new
					// Log4Manager("A") passes { "A" }.
					if( null == loggerName && null == appenderName ) 
					{
						this.logWrapper = wrapperClass.InvokeMember( Log4Codes.CONST_NAME, BindingFlags.CreateInstance, null, null, null );
					}
					else if( null == appenderName ) 
					{
						object[] args = { loggerName };
						this.logWrapper = wrapperClass.InvokeMember( Log4Codes.CONST_NAME, BindingFlags.CreateInstance, null, null,  args);
					}
					else
					{					
						object[] args = { loggerName, appenderName };
						this.logWrapper = wrapperClass.InvokeMember( Log4Codes.CONST_NAME, BindingFlags.CreateInstance, null, null,  args);
					}
				}

				//判定
				if( this.logWrapper  != null )
				{
					InitStatus = Log4Codes.LOG_INIT_STATUS.DLL_EXIST;
				}
				else
				{
					InitStatus = Log4Codes.LOG_INIT_STATUS.DLL_NONE;
				}
			}
			catch(Exception )
			{
				//無法載入Log4Wrapper.dll
				InitStatus = Log4Codes.LOG_INIT_STATUS.LOG4NET_NONE;
			}
		}
		#endregion

		#region (public function)


		/// <summary>
		/// 讀取Configure檔
		/// </summary>
		/// <param name="XMLpath">檔案路徑</param>
		public void Configure( string XMLpath  )
		{
			// Passes the configuration file path unchanged to the wrapper's Configure method.
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				object[] args = { XMLpath };
				this.wrapperInterface.InvokeMember( Log4Codes.CONFIG_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args );
			}
		}


		/// <summary>
		/// SetCurrentLogger
		/// </summary>
		public void SetCurrentLogger(  )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				// Unlike the other calls, this one looks up the method on the class type and
				// passes no arguments.
				this.wrapperClass.InvokeMember( Log4Codes.SETCURLOG_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, null );
			}
		}

        /// <summary>
        /// 修改輸出的檔案位置
        /// </summary>
        public void ChangeOutput(string fileNm)
        {
            if (Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null)
            {
                object[] args = { fileNm };
                // Passes the new file name to the wrapper's ChangeOutput method unchanged.
                this.wrapperInterface.InvokeMember(Log4Codes.CHANGEOP_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
            }
        }

		/// <summary>
		/// 判斷有無Log4net，必須在所有動作前執行該條敘述
		/// </summary>
		public bool IsLog4netExist(  )
		{
			// Only LOG4NET_NONE returns false, so DLL_NONE (file missing or no instance created)
			// still reports true even though every logging call will then be skipped.
			if(Log4Codes.LOG_INIT_STATUS.LOG4NET_NONE == InitStatus )
				return false;
		
			return true;
		}


		/// <summary>
		/// Fatal
		/// </summary>
		public void PutFatalLog( string message )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				// The argument array is built outside the lock; only the reflective call itself is
				// serialized.
				object[] args = { message };
                lock (lockObj)
                {
                    this.wrapperInterface.InvokeMember(Log4Codes.FATAL_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
                }
			}
		}

		/// <summary>
		/// Error
		/// </summary>
		public void PutErrorLog( string message )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				object[] args = { message };
                lock (lockObj)
                {
                    this.wrapperInterface.InvokeMember(Log4Codes.ERROR_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
                }
			}
		}

		/// <summary>
		/// Warn
		/// </summary>
		public void PutWarnLog( string message )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				object[] args = { message };
                lock (lockObj)
                {
                    this.wrapperInterface.InvokeMember(Log4Codes.WARN_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
                }
			}
		}


		/// <summary>
		/// Info
		/// </summary>
		public void PutInfoLog( string message )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				object[] args = { message };
                lock (lockObj)
                {
                    this.wrapperInterface.InvokeMember(Log4Codes.INFO_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
                }
			}
		}

		/// <summary>
		/// Debug
		/// </summary>
		public void PutDebugLog( string message )
		{
			if( Log4Codes.LOG_INIT_STATUS.DLL_EXIST == InitStatus && this.wrapperInterface != null )
			{
				object[] args = { message };
                lock (lockObj)
                {
                    // This uses the same lock as the other levels, so a debug write waits for any
                    // fatal, error, warning or info write in progress.
                    this.wrapperInterface.InvokeMember(Log4Codes.DEBUG_NAME, BindingFlags.InvokeMethod, null, this.logWrapper, args);
                }
			}
		}
		#endregion
	}
}
