/*
 * With no device present, the no-device dialog is answered with the "don't show again" tick. The
 * setting must be in the settings file and loaded as true by the next window, which shows no
 * dialog.
 */
using System.IO;
using Xunit;

namespace PicsAid.Tests
{
    public class StartTests : WindowTest
    {
        [Fact]
        public void DontShowAgainIsRememberedAtNextStart()
        {
            Answer("checkDontShowAgain");
            PicsAidWin win = Start();
            Assert.Equal(new[] { 0 }, dialogsSeen);
            Assert.Contains("<dontShowAgainNoDeviceDetected>true</dontShowAgainNoDeviceDetected>", File.ReadAllText(win.settings.settingsFilePath));
            win.Close();
            Assert.True(Start().dontShowAgainNoDeviceDetected);
            // Only the first start's dialog was seen.
            Assert.Single(dialogsSeen);
        }
    }
}
