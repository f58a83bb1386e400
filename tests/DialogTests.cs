/*
 * Opens PicsAidDialog directly on a window and checks the fields and results it sets.
 */
using System.Windows.Forms;
using Xunit;

namespace PicsAid.Tests
{
    public class DialogTests : WindowTest
    {
        private DialogResult Ask(PicsAidWin win, int type, string answer)
        {
            Answer(answer);
            return new PicsAidDialog(win, type, new string[] { "a.jpg" }).ShowDialog(win);
        }

        [Fact]
        public void NoSelectionSetsPhotosSelection()
        {
            PicsAidWin win = new PicsAidWin();
            // Starting at -1 shows that the dialog sets the value.
            win.photosSelection = -1;
            Assert.Equal(DialogResult.OK, Ask(win, 2, "btnWholeiPod"));
            Assert.Equal(0, win.photosSelection);
            Assert.Equal(DialogResult.OK, Ask(win, 2, "btnAllDisplayedPhotos"));
            Assert.Equal(1, win.photosSelection);
        }

        [Fact]
        public void DuplicateFileRemembersOnlyTickedAction()
        {
            PicsAidWin win = new PicsAidWin();
            // Ticked choices store 1, 2 or 3; the results OK, Ignore and Retry are what copyPhoto
            // maps.
            Assert.Equal(DialogResult.OK, Ask(win, 4, "checkAlwaysUseThisAction+btnOverwrite"));
            Assert.Equal(1, win.fileAlreadyExistsAction);
            Assert.Equal(DialogResult.Ignore, Ask(win, 4, "checkAlwaysUseThisAction+btnSkip"));
            Assert.Equal(2, win.fileAlreadyExistsAction);
            Assert.Equal(DialogResult.Retry, Ask(win, 4, "checkAlwaysUseThisAction+btnUseSimilarName"));
            Assert.Equal(3, win.fileAlreadyExistsAction);
            // Without the tick, the stored action stays at 3.
            Assert.Equal(DialogResult.OK, Ask(win, 4, "btnOverwrite"));
            Assert.Equal(3, win.fileAlreadyExistsAction);
        }

        [Fact]
        public void NoDeviceDetectedNamesITunesAndRemembersDontShowAgain()
        {
            PicsAidWin win = new PicsAidWin();
            // The flag alone decides whether the message names the missing program.
            win.isiTunesInstalled = true;
            Assert.DoesNotContain("iTunes", new PicsAidDialog(win, 0, new string[0]).Controls["labelMessage"].Text);
            win.isiTunesInstalled = false;
            Assert.Contains("iTunes installed", new PicsAidDialog(win, 0, new string[0]).Controls["labelMessage"].Text);
            Ask(win, 0, "checkDontShowAgain");
            Assert.True(win.dontShowAgainNoDeviceDetected);
        }
    }
}
