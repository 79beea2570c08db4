/*
 * Checks that CommonUtil.MoveFile returns the path it actually used: the first move lands on the
 * target and creates its folders, and later moves get numbered names.
 */
using System.IO;
using NetworkCommonUtility.Class;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    public class CommonUtilTests
    {
        // J12: a taken name gives name(1), then name(2); missing folders are made.
        [Fact]
        public void MoveFileNumbersTakenNamesAndMakesFolders()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string dst = Path.Combine(dir, "sub", "report.txt");
            string first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(first, "1");
            // The folder and its sub folder do not exist yet, so this move has to create both.
            Assert.Equal(dst, CommonUtil.MoveFile(first, dst));
            for (int i = 1; i <= 2; i++)
            {
                string src = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                File.WriteAllText(src, i.ToString());
                Assert.Equal(Path.Combine(dir, "sub", "report(" + i + ").txt"), CommonUtil.MoveFile(src, dst));
            }
            // The recursive delete removes the folder tree together with the three files moved
            // into it.
            Directory.Delete(dir, true);
        }
    }
}
