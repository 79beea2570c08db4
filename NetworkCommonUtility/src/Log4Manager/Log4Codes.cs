/*
 * Holds the status values and the fixed type, member and file names that Log4Manager uses to find
 * and drive the wrapper assembly by reflection. These names must match the wrapper's members
 * exactly.
 */
using System;

namespace Log4Manager
{
	/// <summary>
	/// Log4Codes 的摘要描述。
	/// </summary>
	public class Log4Codes
	{

		#region Enum
		/// <summary>
		/// Log狀態
		/// </summary>
		public enum LOG_INIT_STATUS : short
		{
			/// <summary>
			/// As the first member this is the zero value, so a status that was never assigned
			/// reads as not set up.
			/// </summary>
			DLL_NONE,		//未設定
			DLL_EXIST,		//設定
			LOG4NET_NONE	//未安裝Log4Net
		}

		#endregion

		#region constant

		public const string TYPE_INTERFACE		= "ILogWrapper";
		public const string TYPE_CLASS			= "NetworkCommonUtility.Class.Log4Wrapper";
		public const string CONST_NAME			= "Log4Wrapper";
		public const string CONFIG_NAME			= "Configure";
		public const string SETCURLOG_NAME		= "SetCurrentLogger";
		public const string CHANGEOP_NAME		= "ChangeOutput";
		public const string FATAL_NAME			= "Fatal";
		public const string ERROR_NAME			= "Error";
		public const string WARN_NAME			= "Warn";
		public const string INFO_NAME			= "Info";
		public const string DEBUG_NAME			= "Debug";
		/// <summary>
		/// It is appended straight to the directory name, so it carries its own leading separator.
		/// </summary>
		public const string DLL_FILENAME		= "\\\\Log4Wrapper.dll";

		#endregion

		public Log4Codes()
		{
		}
	}
}
