/*
 * Static helpers for received files and byte buffers. FileCopy and MoveFileToFolder build a
 * destination from a folder and the source's file name. MoveFileToFolder goes through MoveFile,
 * which picks a free numbered name when the target exists, creates any missing folders and returns
 * the path actually used. ByteToString and ByteCopyFromString convert between strings and
 * fixed-size byte fields in the system default code page.
 */
using System;
using System.IO;
using System.Text;


namespace NetworkCommonUtility.Class {
  /// <summary>
  /// 一般処理ライブラリ
  /// </summary>
  public class CommonUtil {
    /// <summary>
    /// ファイルコピー
    /// </summary>
    /// <param name="file">コピー元ファイル名</param>
    /// <param name="dest">コピー先フォルダ</param>
    public static void FileCopy(string file, string dest) {
      string fName = Path.GetFileName(file);
      // The third argument lets an existing file of the same name in the destination folder be
      // overwritten.
      File.Copy(file, dest + Path.DirectorySeparatorChar + fName, true);
    }

    /// <summary>
    /// ファイルを指定のフォルダに移動
    /// </summary>
    /// <param name="fileName">ファイル名（フルパス）</param>
    /// <param name="folder">フォルダ</param>
    /// <returns>移動したファイル</returns>
    public static string MoveFileToFolder(string fileName, string folder) {
      string fnm = Path.GetFileName(fileName);
      string dst = folder + Path.DirectorySeparatorChar + fnm;
      // Returns MoveFile's result, which may carry a numbered name instead of the original one.
      return MoveFile(fileName, dst);
    }

    /// <summary>
    /// ファイルを指定ファイル名に移動
    /// </summary>
    /// <param name="srcName">移動するファイル名</param>
    /// <param name="dstFile">移動先ファイル名</param>
    /// <returns>実際に移動したファイル名</returns>
    public static string MoveFile(string srcName, string dstFile) {
      // ファイル名重複の場合は、「userfile(1).txt」の形式で作成する。
      // IEのダウンロードと同じ仕様。
      string dstFileTemp = dstFile;
      // Only an existing target is renamed; when the path is free, the file keeps the requested
      // name.
      if (File.Exists(dstFileTemp)) {
        string dir = Path.GetDirectoryName(dstFileTemp);
        string fNameWE = Path.GetFileNameWithoutExtension(dstFileTemp);
        string ext = Path.GetExtension(dstFileTemp);
        int ix = 1;

        // ファイル名最後が「)」の場合はインクリメントの値だけ変更する
        if (fNameWE.EndsWith(")")) {
          char[] chars = fNameWE.ToCharArray();
          String checkFNameWE = fNameWE;
          for (int index = chars.Length - 1; index > -1; index--) {
            if (chars[index] == '(') {
              String valStr = checkFNameWE.Replace(checkFNameWE.Substring(0, index) + "(", "").Replace(")", "");
              // 数値以外だったら1のまま
              int parsedIx;
              if (Int32.TryParse(valStr, out parsedIx)) {
                // "report(3)" goes on from 3 with the base name "report".
                ix = parsedIx;
                fNameWE = checkFNameWE.Substring(0, index);
              }
              break;
            }
          }
        }
        while (true) {
          // Tries numbered names until one is free. If report.txt and report(1).txt both exist,
          // the move goes to report(2).txt.
          dstFileTemp = dir + Path.DirectorySeparatorChar + String.Format("{0}({1})", fNameWE, ix);
          // A name without an extension gets no trailing dot, for example report(1).
          if (!String.IsNullOrEmpty(ext)) {
            dstFileTemp += ext;
          }
          if (!File.Exists(dstFileTemp)) {
            break;
          }
          ix++;
        }
      }

      // 移動先フォルダの存在確認
      string chkDir = Path.GetDirectoryName(dstFileTemp);
      // Missing folders are created one level at a time from the root down, so File.Move finds an
      // existing target folder.
      if (!Directory.Exists(chkDir)) {
        // フォルダが存在しない場合は1つずつフォルダを作成
        string[] foldNameAry = chkDir.Split(Path.DirectorySeparatorChar);
        StringBuilder tmpDirPath = new StringBuilder();
        // Every piece but the first follows a separator, so the empty pieces of a root ("/tmp",
        // "\\server\share") are kept; folders inside the root alone are created.
        int rootLength = Path.GetPathRoot(chkDir).Length;
        int pieceIndex = 0;
        foreach (String foldName in foldNameAry) {
          if (pieceIndex++ > 0) {
            tmpDirPath.Append(Path.DirectorySeparatorChar);
          }

          tmpDirPath.Append(foldName);
          if (tmpDirPath.Length > rootLength && !Directory.Exists(tmpDirPath.ToString())) {
            Directory.CreateDirectory(tmpDirPath.ToString());
          }
        }
      }

      File.Move(srcName, dstFileTemp);
      // Returns the final path, which differs from dstFile whenever a numbered name was chosen.
      return dstFileTemp;
    }

    /// <summary>
    /// バイト配列を文字列へ変換を行う
    /// </summary>
    /// <param name="byteArry">文字列の元となるバイト配列</param>
    /// <returns>文字列に変換された値</returns>
    public static string ByteToString(byte[] byteArry) {
      // Null or empty input returns null, not an empty string.
      if (byteArry == null || byteArry.Length < 1) {
        return null;
      }
      // Decodes with the default code page, trims whitespace, then removes every NUL character.
      // Bytes for "AB" followed by two zero bytes give "AB".
      return System.Text.Encoding.Default.GetString(byteArry).Trim().Replace("\0", "");
    }

    /// <summary>
    /// 文字列をバイト配列に変換を行う
    /// </summary>
    /// <param name="dstByte">出力先のバイト配列</param>
    /// <param name="srcString">バイト配列に変換するもとの文字列</param>
    public static void ByteCopyFromString(ref byte[] dstByte, string srcString) {
      // With a null or empty target, or an empty string, the caller's array is left exactly as it
      // was.
      if (dstByte == null || dstByte.Length < 1 || String.IsNullOrEmpty(srcString)) {
        return;
      }

      int copyDstSize = dstByte.Length;
      // The caller's reference is replaced by a new zero-filled array of the same length, so the
      // bytes after the copied text are 0.
      dstByte = new byte[copyDstSize];

      byte[] srcByte = System.Text.Encoding.Default.GetBytes(srcString);
      // Copies at most the target length. With a 4-byte target, "abcdef" gives the bytes abcd, and
      // "ab" gives a, b, 0, 0.
      int copySize = Math.Min(copyDstSize, srcByte.Length);
      System.Buffer.BlockCopy(srcByte, 0, dstByte, 0, copySize);
    }
  } // end class
}
