/*
 * Loads display names from an INI file and serves them through one shared instance that is created
 * on first use. The file's path is the NTD root plus the name_file setting. Both GetSetting
 * overloads create the instance under syncRoot, and Clear drops it so the next lookup reads the
 * file again.
 */
using System;
using System.Collections.Generic;
using NetworkCommonUtility.Class;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes.Codes;
using System.Collections;


namespace NetworkTWAINDriver.Classes.Cfg
{
    public sealed class NameConfig : BaseConfig
    {
        /// <summary>
        /// Marked volatile so that the unlocked null check in GetSetting sees a fully constructed
        /// instance.
        /// </summary>
        private static volatile NameConfig instance;
        private static Object syncRoot = new Object();
        protected override void readSetting()
        {
            Enum.GetNames(typeof(NameSections));
            
            // The path is the root, a slash, then the file name, so root R and name_file N give
            // R/N.
            string path = NtdConfig.GetNtdRoot() + "/" +
                NtdConfig.GetSetting(NtdSections.Initialization, "name_file");
            dictionary = INIFileManager.ReadIniFile(path);
        }

        public static string GetSetting(NameSections section, string key)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new NameConfig();
                }
            }
            // Sections are looked up by the name of the enum member.
            return instance.getSetting(section.ToString(), key);
        }

        public static IDictionary<string, string> GetSetting(NameSections section)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new NameConfig();
                }
            }
            return instance.getSetting(section.ToString());
        }

        public static void Clear()
        {
            if (instance != null)
            {
                instance.clear();
                instance = null;
            }
        }


    }
}
