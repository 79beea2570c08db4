/*
 * Converts between strings and bytes in a character set picked by an integer code, and appends
 * messages to a log file. EncodingByteString decodes and EncodingString encodes, and both use the
 * same code-to-name table. Codes not in the table fall back to Shift_JIS. EncodValue is a shared
 * static default that the name wrappers copy when they are created.
 */
namespace NetworkTWAINWebServerClient
{
    using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;

    public class WebClientUtil
    {
        /// <summary>The device's character set: the code the name wrappers pass unless set otherwise.</summary>
        public static int EncodValue;
        public static string EncodingByteString(int Encod, byte[] str)
        {
            string encod = "";
            // These cases must stay in step with the table in EncodingString, or a name written
            // with one code will not read back the same.
            switch (Encod)
            {
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_GREEK:
                    encod = "ISO_8859-7";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_SJIS:
                    encod = "Shift_JIS";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_KOREAN:
                    encod = "KS_C_5601-1987";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_LATIN1:
                    encod = "ISO-8859-1";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_CHINESE:
                    encod = "GB2312";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_FORMOSAN:
                    encod = "Big5";
                    break;
                case 2250:
                    encod = "windows-1250";
                    break;
                case 2251:
                    encod = "windows-1251";
                    break;
                // An unlisted code does not throw; it quietly decodes as Shift_JIS.
                default:
                    encod = "Shift_JIS";
                    break;
            }
            // GetEncoding throws if the runtime lacks the named code page, and a null str throws
            // ArgumentNullException.
            return System.Text.Encoding.GetEncoding(encod).GetString(str);
        }

        /// <summary>
        /// Characters the chosen encoding cannot represent become its replacement character,
        /// typically '?', so such text does not round-trip.
        /// </summary>
        public static byte[] EncodingString(int Encod, string str)
        {
            string encod = "";
            switch (Encod)
            {
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_GREEK:
                    encod = "ISO_8859-7";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_SJIS:
                    encod = "Shift_JIS";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_KOREAN:
                    encod = "KS_C_5601-1987";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_LATIN1:
                    encod = "ISO-8859-1";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_CHINESE:
                    encod = "GB2312";
                    break;
                case (int)TIB_CHARACTER_SET.TIB_CHARACTER_FORMOSAN:
                    encod = "Big5";
                    break;
                case 2250:
                    encod = "windows-1250";
                    break;
                case 2251:
                    encod = "windows-1251";
                    break;
                default:
                    encod = "Shift_JIS";
                    break;
            }
            return System.Text.Encoding.GetEncoding(encod).GetBytes(str);
        }

        /// <summary>
        /// Appends one timestamped line to a fixed file path; any failure, such as no write access,
        /// is silently ignored.
        /// </summary>
        public static void logtext(string msg)
        {
            try
            {
                System.IO.FileStream fsOut = new System.IO.FileStream(@"c:\twain_if.log", System.IO.FileMode.Append);
                msg = System.DateTime.Now.ToString() + ":" + msg + "\r\n";
                // Uses Encoding.Default, the system ANSI code page on .NET Framework, not the
                // device character set in EncodValue.
                byte[] buf = System.Text.Encoding.Default.GetBytes(msg);
                fsOut.Write(buf, 0, buf.Length);
                fsOut.Close();
            }
            catch
            {
            }
        }

    }
}
