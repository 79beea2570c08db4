/*
 * Reads the shared network settings INI file from the user's application-data folder and answers
 * lookups by section and key through one lazily created instance. Each static getter creates that
 * instance on first use with double-checked locking, then delegates to the inherited getSetting.
 * ReSetting swaps in a new instance without locking.
 */
using System;
using System.Collections.Generic;
using NetworkTWAINDriver.Classes.Codes;
using NetworkCommonUtility.Class;

namespace NetworkTWAINDriver.Classes.Cfg
{
    /// <summary>
    /// NW共通情報のコンフィギュレーションクラス
    /// </summary>
    public sealed class NWCommonConfig : BaseConfig
    {
        private static object syncRoot = new Object();
        /// <summary>
        /// Marked volatile so that a thread seeing a non-null instance in the unlocked check also
        /// sees it fully constructed.
        /// </summary>
        private static volatile NWCommonConfig instance;

        private IDictionary<string, IDictionary<string, string>> preDictionary = null;
        private string fileNm;

        /// <summary>
        /// ドキュメントからキーと値を読み出すメソッド
        /// </summary>
        protected override void readSetting()
        {
            this.preDictionary = null;
            // The path joins the ApplicationData folder and the nwcommn_file value of the UserData
            // section with a forward slash.
            this.fileNm = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
                            + @"/" + NtdConfig.GetSetting(NtdSections.UserData, "nwcommn_file");
            // The inherited dictionary holds the parsed file; when the read yields null,
            // preDictionary stays null.
            dictionary = INIFileManager.ReadIniFile(this.fileNm);
            if (this.dictionary != null)
            {
                foreach (string SecKey in this.dictionary.Keys)
                {
                    IDictionary<string, string> Sec = dictionary[SecKey];

                    IDictionary<string, string> wSec = null;

                    foreach (string ItemKey in Sec.Keys)
                    {
                        if (wSec == null)
                        {
                            wSec = new Dictionary<string, string>();
                        }
                        // Keys come from a dictionary, so Add never meets a duplicate within one
                        // section.
                        wSec.Add(ItemKey, Sec[ItemKey]);
                    }

                    // Only sections with at least one item are copied into preDictionary, so an
                    // empty SearchOption section is left out; preDictionary stays null if every
                    // section is empty.
                    if (wSec != null)
                    {
                        if (this.preDictionary == null)
                            this.preDictionary = new Dictionary<string, IDictionary<string, string>>();
                        this.preDictionary.Add(SecKey, wSec);
                    }
                }
            }
        }
        /// <summary>
        /// NW共通情報設定ファイルより指定されたセクションのアイテム読出し
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">アイテム名</param>
        /// <returns>アイテム値</returns>
        /// <exception cref="KeyNotFoundException">
        /// 条件に一致する要素がない場合
        /// </exception>
        public static string GetSetting(NWCommonSections section, string key)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new NWCommonConfig();
                    }
                }
            }
            // The enum member's name is the section name, so NWCommonSections.SearchOption looks
            // up the SearchOption section.
            return instance.getSetting(section.ToString(), key);
        }

        /// <summary>
        /// NW共通情報設定ファイルより指定されたセクションのアイテム読出し
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">アイテム名(文字列にて参照)</param>
        /// <returns>アイテム値</returns>
        /// <exception cref="KeyNotFoundException">
        /// 条件に一致する要素がない場合
        /// </exception>
        public static string GetSettingForString(string section, string key)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new NWCommonConfig();
                    }
                }
            }
            return instance.getSetting(section, key);
        }

        /// <summary>
        /// NW共通情報設定ファイルより指定されたセクション指定でアイテム群を返却する。
        /// </summary>
        /// <param name="secName">セクション名</param>
        /// <returns>アイテム群</returns>
        public static IDictionary<string, string> GetSetting(string secName)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new NWCommonConfig();
                    }
                }
            }
            return instance.getSetting(secName);
        }

        /// <summary>
        /// NW共通情報設定ファイルの再読み込みを行う<br/>
        /// </summary>
        public static void ReSetting()
        {
            // Not locked: a caller already holding the old instance finishes with it, and later
            // calls use the new one.
            instance = new NWCommonConfig();
        }
    }
}
