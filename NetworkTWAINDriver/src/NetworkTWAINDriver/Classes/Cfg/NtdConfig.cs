/*
 * Reads the driver's own INI file, shipped beside the executable, and answers lookups by section
 * and key through one lazily created instance. Also names the two folders the driver works in: the
 * install folder (the executable's, where the names and help files lie) and the user's data folder
 * under ApplicationData (where the user's settings and the log go).
 */
using System;
using System.IO;
using NetworkTWAINDriver.Classes.Codes;
using NetworkCommonUtility.Class;

namespace NetworkTWAINDriver.Classes.Cfg
{
    /// <summary>
    /// NtD設定ファイルのコンフィギュレーションクラス
    /// </summary>
    public sealed class NtdConfig : BaseConfig
    {
        /// <summary>The driver's INI file in the install folder.</summary>
        private const string FILE_NAME = "NtdConfig.ini";
        /// <summary>The user's data folder under ApplicationData.</summary>
        private const string USER_DIR = "NetworkTWAINDriver";

        private static object syncRoot = new Object();
        private static volatile NtdConfig instance;

        protected override void readSetting()
        {
            dictionary = INIFileManager.ReadIniFile(GetNtdRoot() + Path.DirectorySeparatorChar + FILE_NAME);
        }

        public static string GetSetting(NtdSections section, string key)
        {
            return GetSetting(section.ToString(), key);
        }

        public static string GetSetting(string section, string key)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new NtdConfig();
                    }
                }
            }
            return instance.getSetting(section, key);
        }

        /// <summary>
        /// The install folder: the folder of this executable, with no separator at the end.
        /// </summary>
        public static string GetNtdRoot()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// The user's data folder, made when missing; it ends with a separator, as callers append
        /// file names to it directly.
        /// </summary>
        public static string GetUserRoot()
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + Path.DirectorySeparatorChar + USER_DIR + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
