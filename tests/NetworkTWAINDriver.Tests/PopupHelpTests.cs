using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NetworkCommonUtility.Class;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    /// <summary>
    /// J18: popups for several controls in a row each reach HTML Help (the hhctrl stand-in reports
    /// each request on standard error) and the process goes on. The popups are shown by this
    /// assembly's Main in a child process, so a crash while marshalling fails the test, not the run.
    /// </summary>
    public class PopupHelpTests : PopupHelper
    {
        public static int Main(string[] args)
        {
            var helper = new PopupHelpTests();
            helper.helpFile = args[0];
            for (uint id = 1; id <= 5; id++)
            {
                helper.showPopupHelp(new Button { Size = new Size(100, 20) }, id);
            }
            Console.WriteLine("done");
            return 0;
        }

        [Fact]
        public void PopupsForFiveControlsInARowReachHtmlHelp()
        {
            var info = new ProcessStartInfo("mono", "\"" + typeof(PopupHelpTests).Assembly.Location + "\" help.chm");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process child = Process.Start(info))
            {
                var output = child.StandardOutput.ReadToEndAsync();
                string errors = child.StandardError.ReadToEnd();
                child.WaitForExit();
                for (uint id = 1; id <= 5; id++)
                {
                    Assert.Contains("HH_DISPLAY_TEXT_POPUP file=help.chm id=" + id + " ", errors);
                }
                Assert.Equal("done", output.Result.Trim());
                Assert.Equal(0, child.ExitCode);
            }
        }
    }
}
