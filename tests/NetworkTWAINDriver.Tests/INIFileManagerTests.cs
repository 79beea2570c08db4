/*
 * Writes a small INI file, changes it through INIFileManager.SetString, then checks the whole
 * parsed result and one single lookup before deleting the file.
 */
using System.Collections.Generic;
using System.IO;
using NetworkCommonUtility.Class;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    public class INIFileManagerTests
    {
        // J10: SetString rewrites a value and adds a section; ReadIniFile and GetString see the file.
        [Fact]
        public void SetStringThenReadIniFileGivesSectionsKeysAndValues()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            // The sample has spaces around =, a ; comment line, a blank line and a quoted value;
            // the expected result shows the spaces trimmed and no key for the comment.
            File.WriteAllText(file, "[Server]\r\nhost = 127.0.0.1\r\n; note\r\nport=8080\r\n\r\n[View]\r\nsort=\"name\"\r\n");
            INIFileManager.SetString("View", "sort", "date", file);
            // A section that is not in the file yet is added with its key.
            INIFileManager.SetString("New", "k", "v", file);
            var expected = new Dictionary<string, IDictionary<string, string>> {
                { "Server", new Dictionary<string, string> { { "host", "127.0.0.1" }, { "port", "8080" } } },
                { "View", new Dictionary<string, string> { { "sort", "date" } } },
                { "New", new Dictionary<string, string> { { "k", "v" } } },
            };
            // ReadIniFile must give exactly these three sections, with the rewritten sort value
            // and the new section included.
            Assert.Equal(expected, INIFileManager.ReadIniFile(file));
            Assert.Equal("8080", INIFileManager.GetString("Server", "port", "", file));
            File.Delete(file);
        }
    }
}
