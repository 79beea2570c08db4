/*
 * Holds settings as a two-level map from section name to key to value, filled by a subclass's
 * readSetting during construction, and gives subclasses lookups that return null or false instead
 * of throwing. The map is created first and readSetting runs next, so a subclass can write into it
 * from there. After clear, every getter returns null and every test returns false, because within
 * this class only the constructor creates the map.
 */
using System.Collections.Generic;

namespace NetworkCommonUtility.Class
{
    /// <summary>
    /// 設定スーパークラスです。
    /// </summary>
    public abstract class BaseConfig
    {

        #region メンバー変数

        /// <summary>
        /// 設定情報を格納する変数
        /// </summary>
        protected IDictionary<string, IDictionary<string, string>> dictionary = null;

        #endregion

        #region プロセス
        /// <summary>
        /// 設定ファイルの読込
        /// </summary>
        protected abstract void readSetting();

        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected BaseConfig()
        {
            // The map must exist before readSetting is called, since a subclass fills it from
            // inside that call.
            dictionary = new Dictionary<string, IDictionary<string, string>>();

            // This virtual call runs before the subclass constructor body, so readSetting cannot
            // rely on anything that body assigns.
            readSetting();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 条件に合致するキーの値を戻します。
        /// </summary>
        /// <param name="secName">設定セクション名</param>
        /// <param name="key">設定キー</param>
        /// <returns>キーの値</returns>
        protected string getSetting(string secName, string key)
        {
            // A missing map, section or key all give null, so a caller cannot tell an absent key
            // from one stored with a null value.
            if (dictionary == null) return null;
            if (!dictionary.ContainsKey(secName)) return null;
            IDictionary<string, string> target = dictionary[secName];
            if (!target.ContainsKey(key)) return null;
            return target[key];
        }
        /// <summary>
        /// 条件に合致するキーのIDictionaryを戻します。
        /// </summary>
        /// <param name="secName">設定セクション名</param>
        /// <returns>キーの値</returns>
        protected IDictionary<string, string> getSetting(string secName)
        {
            if (dictionary == null) return null;
            if (!dictionary.ContainsKey(secName)) return null;
            return dictionary[secName];
        }

        /// <summary>
        /// 条件に合致するキーの値を設定します。
        /// </summary>
        /// <param name="secName">設定セクション名</param>
        /// <param name="key">設定キー</param>
        /// <param name="value">設定値</param>
        protected bool setSetting(string secName, string key, string value)
        {
            // Only sections that already exist can be edited: for an unknown section this returns
            // false and adds nothing, while for a known section it overwrites or adds the key and
            // returns true.
            if (dictionary == null) return false;
            if (!dictionary.ContainsKey(secName)) return false;
            if (dictionary[secName].ContainsKey(key)) dictionary[secName][key] = value;
            else dictionary[secName].Add(key, value);
            return true;
        }

        /// <summary>
        /// 条件に合致するキーの値が存在するかを判定します。
        /// </summary>
        /// <param name="secName">設定セクション名</param>
        /// <param name="key">設定キー</param>
        /// <returns>キーの値の存在状態</returns>
        protected bool containsKey(string secName, string key)
        {
            if (dictionary == null) return false;
            if (!dictionary.ContainsKey(secName)) return false;
            return dictionary[secName].ContainsKey(key);
        }

        /// <summary>
        /// 条件に合致するセクションの値が存在するかを判定します。
        /// </summary>
        /// <param name="secName">設定セクション名</param>
        /// <returns>キーの値の存在状態</returns>
        protected bool containsKey(string secName)
        {
            if (dictionary == null) return false;
            return dictionary.ContainsKey(secName);
        }

        /// <summary>
        /// 読み込み情報をクリアします。
        /// </summary>
        protected void clear()
        {
            // Dropping the map rather than emptying it makes later setSetting calls fail too, not
            // just lookups.
            dictionary = null;
        }

        #endregion
    }
}
