using System;
using System.IO;
using NetworkCommonUtility.Class;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    /// <summary>
    /// Settings, names and logging (J10, J11). The user's data folder is under ApplicationData,
    /// which the test run points at a temporary folder (XDG_CONFIG_HOME).
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void SetConfigSaveIsReadBackAndWrittenToTheUserFile()
        {
            string value = Guid.NewGuid().ToString("N");
            SetConfig.Save(SetSections.Environment, "lastopen_directry", value);
            // EtcSetting is a section the shipped user file does not have.
            SetConfig.Save(SetSections.EtcSetting, "test_key", value);

            Assert.Equal(value, SetConfig.GetSetting(SetSections.Environment, "lastopen_directry"));
            Assert.Equal(value, SetConfig.GetSetting(SetSections.EtcSetting, "test_key"));
            // What a new instance reads from the user's file.
            var file = INIFileManager.ReadIniFile(NtdConfig.GetUserRoot() + NtdConfig.GetSetting(NtdSections.UserData, "setting_file"));
            Assert.Equal(value, file["Environment"]["lastopen_directry"]);
            Assert.Equal(value, file["EtcSetting"]["test_key"]);
        }

        [Fact]
        public void NameConfigGivesTheScreenTextOfTheShippedNamesFile()
        {
            Assert.Equal("Box name", NameConfig.GetSetting(NameSections.BoxList, "list_column_name"));
        }

        [Fact]
        public void InitLogsSendsPutInfoLogToNtdLogInTheUserFolder()
        {
            // Drops a logger an earlier call may have made without the XML settings.
            LogUtil.InitLogs();
            LogUtil.ExitLog();
            Assert.True(LogUtil.InitLogs(NtdConfig.GetNtdRoot() + "\\NtdLogSetting.xml"));

            string line = "settings test " + Guid.NewGuid();
            LogUtil.PutInfoLog(line);

            string log = NtdConfig.GetUserRoot() + NtdConfig.GetSetting(NtdSections.DirectryPath, "debug_path")
                + Path.DirectorySeparatorChar + "NtdLog.log";
            Assert.Contains(line, File.ReadAllText(log));
        }
    }
}
