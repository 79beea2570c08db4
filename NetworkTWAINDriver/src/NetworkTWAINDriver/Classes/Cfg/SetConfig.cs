/*
 * Reads the user's settings INI file from the user's data folder and serves it through one lazily
 * created instance. On a first start the user has no such file yet, so the default one shipped
 * beside the executable is copied there first. Set changes a value in memory only; Save writes it
 * to the file as well.
 */
using System;
using System.IO;
using NetworkTWAINDriver.Classes.Codes;
using NetworkCommonUtility.Class;

namespace NetworkTWAINDriver.Classes.Cfg
{
    /// <summary>
    /// ユーザー設定ファイルのコンフィギュレーションクラス
    /// </summary>
    public sealed class SetConfig : BaseConfig
    {
        private static object syncRoot = new Object();
        private static volatile SetConfig instance;

        private string fileNm;

        protected override void readSetting()
        {
            string name = NtdConfig.GetSetting(NtdSections.UserData, "setting_file");
            this.fileNm = NtdConfig.GetUserRoot() + name;
            if (!File.Exists(this.fileNm))
            {
                File.Copy(NtdConfig.GetNtdRoot() + Path.DirectorySeparatorChar + name, this.fileNm);
            }
            dictionary = INIFileManager.ReadIniFile(this.fileNm);
        }

        private static SetConfig Instance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new SetConfig();
                    }
                }
            }
            return instance;
        }

        public static string GetSetting(SetSections section, string key)
        {
            return Instance().getSetting(section.ToString(), key);
        }

        public static string GetSettingForString(string section, string key)
        {
            return Instance().getSetting(section, key);
        }

        /// <summary>
        /// Changes the value in memory only; false when the section is not in the file.
        /// </summary>
        public static bool Set(SetSections section, string key, string value)
        {
            return Instance().setSetting(section.ToString(), key, value);
        }

        /// <summary>
        /// Writes the value to the user's settings file and into memory.
        /// </summary>
        public static void Save(SetSections section, string key, string value)
        {
            SetConfig config = Instance();
            INIFileManager.SetString(section.ToString(), key, value, config.fileNm);
            // A section new to the file is not in memory yet: read the file again.
            if (!config.setSetting(section.ToString(), key, value))
            {
                config.dictionary = INIFileManager.ReadIniFile(config.fileNm);
            }
        }
    }
}
