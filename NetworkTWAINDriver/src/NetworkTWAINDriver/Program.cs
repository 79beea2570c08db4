/*
 * Start of the standalone program: the main window on its own, logging to NtdLog.log.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;

namespace NetworkTWAINDriver
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            CabinetData.Instance().ExecType = EXECTYPE.EXECTYPE_STANDALONE;
            LogUtil.InitLogs(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + "NtdLogSetting.xml");
            LogUtil.PutInfoLog("[Program] STANDALONE START");
            Application.Run(new MainMenu());
        }
    }
}
