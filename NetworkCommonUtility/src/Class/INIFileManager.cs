/*
 * Wraps the Win32 private-profile functions to read and write INI files, from single values up to
 * a whole file loaded as section to key to value. ReadIniFile asks the API for the list of section
 * names and calls GetStringInSection for each one. That method asks for the section's key names
 * and then reads every value through GetString, so each value costs one more file read. Text
 * passes through fixed 1024-length buffers and the ANSI code page (Encoding.Default), so longer
 * lists or values come back cut short.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace NetworkCommonUtility.Class
{
    /// <summary>
    /// All members are static and the class holds no state; each call reads or writes the file
    /// named by lpFileName.
    /// </summary>
    public class INIFileManager
    {
        /// <summary>
        /// iniファイルから指定したセクションとキーに対応する文字列を取得します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpDefault">もし取得に失敗したときに返される初期値。</param>
        /// <param name="lpReturnedString">取得した文字列の出力先。</param>
        /// <param name="nSize">文字列の長さ。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した文字列の長さ。</returns>
        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedString,
            uint nSize,
            string lpFileName);

        /// <summary>
        /// iniファイルから指定したセクションとキーに対応する文字列を取得します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpDefault">もし取得に失敗したときに返される初期値。</param>
        /// <param name="lpReturnedString">取得した文字列の出力先。</param>
        /// <param name="nSize">文字列の長さ。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した文字列の長さ。</returns>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA", CharSet = CharSet.Ansi)]
        public static extern uint GetPrivateProfileStringByByteArray(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            byte[] lpReturnedString,
            uint nSize,
            string lpFileName);

        /// <summary>
        /// iniファイルから指定したセクションとキーに対応する整数を取得します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="nDefault">もし取得に失敗したときの初期値。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した値。</returns>
        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileInt(
            string lpAppName,
            string lpKeyName,
            int nDefault,
            string lpFileName);

        /// <summary>
        /// iniファイルに指定したセクションとキーに対応する文字列を書き込みます。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpString">書き込む文字列。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>結果。</returns>
        [DllImport("KERNEL32.DLL")]
        public extern static uint WritePrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpString,
            string lpFileName);

        /// <summary>
        /// iniファイルから指定したセクションとキーに対応する文字列を取得します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpDefault">もし取得に失敗したときに返される初期値。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した文字列。</returns>
        public static string GetString(string lpAppName, string lpKeyName, string lpDefault, string lpFileName)
        {
            // 文字列取得用のStringBuilder。
            StringBuilder lpReturnString = new StringBuilder(1024);
            // 値の取得
            GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnString, (uint)lpReturnString.Capacity, lpFileName);
            // 生成したインスタンスから、取得した文字列を指定して値を返却する。
            return lpReturnString.ToString();
        }

        /// <summary>
        /// iniファイルから指定したセクションとキーに対応する整数を取得します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpDefault">もし取得に失敗したときの初期値。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した値。</returns>
        public static uint GetInteger(string lpAppName, string lpKeyName, int lpDefault, string lpFileName)
        {
            // The API returns nDefault when the key is absent, and the signed default comes back
            // through the unsigned return type, so a default of -1 arrives as 4294967295.
            return GetPrivateProfileInt(lpAppName, lpKeyName, lpDefault, lpFileName);
        }

        /// <summary>
        /// iniファイルに指定したセクションとキーに対応する文字列を書き込みます。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="lpKeyName">iniファイル内のキー名。</param>
        /// <param name="lpString">書き込む文字列。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        /// <returns>取得した値。</returns>
        public static string SetString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            // 値の登録
            WritePrivateProfileString(lpAppName, lpKeyName, lpString, lpFileName);
            // Iniファイルには値は戻り値としては返らないが・・、まぁ返してやるか（笑）
            return lpString;
        }
        /// <summary>
        /// Iniファイルの指定したセクションの全キー取得して返却します。
        /// </summary>
        /// <param name="lpAppName">iniファイル内のセクション名。</param>
        /// <param name="ListSet">Key-Valueをセットする辞書型インスタンス。</param>
        /// <param name="lpFileName">iniファイルのファイル名。</param>
        public static int GetStringInSection(string lpAppName,
                                             Dictionary<string, string> ListSet,
                                             string lpFileName)
        {
            // With a null key name the API fills this buffer with every key name of the section,
            // each ending in a zero byte and the list ending in one more; 1024 bytes caps the
            // total, and names beyond it are lost.
            byte[] AppValues = new byte[1024];

            uint fl = GetPrivateProfileStringByByteArray(lpAppName, null, "default",
                                                 AppValues, (uint)AppValues.Length, lpFileName);
            // A zero result means the section has no keys or does not exist; nothing is added and
            // the count of entries already in ListSet is returned.
            if (fl == 0) return ListSet.Count;
            // The returned length counts the last name's terminator but not the final extra one,
            // so dropping one byte removes the trailing zero before the split. For keys a and bc
            // the buffer holds a\0bc\0\0, fl is 5, the decoded text is a\0bc and the split yields
            // a and bc.
            string AppVals = System.Text.Encoding.Default.GetString(AppValues, 0, (int)fl - 1);
            string[] keys = AppVals.Split('\0');
            foreach (string key in keys)
            {
                string kv = GetString(lpAppName, key, "", lpFileName);
                // Add throws if ListSet already holds the same key, so callers should pass an
                // empty dictionary, as ReadIniFile does.
                ListSet.Add(key, kv);
            }
            // The count includes entries the caller put into ListSet before the call, not only the
            // keys read here.
            return ListSet.Count;
        }
        /// <summary>
        /// Iniファイルの指定したセクションの全キー取得して返却します。
        /// </summary>
        /// <param name="fileNm">iniファイルのファイル名。</param>
        /// <returns>含まれるすべての情報</returns>
        public static IDictionary<string, IDictionary<string, string>> ReadIniFile(string fileNm)
        {
            IDictionary<string, IDictionary<string, string>> iniMap = null;

            byte[] AppValues = new byte[1024];
            // With a null section name the API returns the section names in the same
            // zero-separated form, again capped at 1024 bytes.
            uint AppGet = GetPrivateProfileStringByByteArray(null, null, "default",
                                                 AppValues, (uint)AppValues.Length, fileNm);
            if (AppGet > 0)
            {
                string AppVals = System.Text.Encoding.Default.GetString(AppValues, 0, System.Convert.ToInt32(AppGet) - 1);
                string[] Apps = AppVals.Split('\0');
                if (Apps.Length > 0)
                {
                    foreach (string App in Apps)
                    {
                        // Each section gets its own fresh dictionary, so keys that repeat across
                        // sections never clash.
                        Dictionary<string, string> ListSet = new Dictionary<string, string>();
                        int i = GetStringInSection(App, ListSet, fileNm);
                        // Sections with no keys are left out of the result.
                        if (i > 0)
                        {
                            if (iniMap == null) iniMap = new Dictionary<string, IDictionary<string, string>>();
                            iniMap.Add(App, ListSet);
                        }
                    }
                }
            }
            // The result stays null, not an empty map, when the file has no sections or none with
            // keys, so callers must check for null.
            return iniMap;
        }
    }
}
