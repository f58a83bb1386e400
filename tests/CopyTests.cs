/*
 * Drives the Copy button against a device laid out as drive E, with dialogs answered from a queue.
 * Checks the copied files, the watermark, the sequence of dialog types seen, the 25-photo cap and
 * what happens to files that already exist.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PicsAid.Tests
{
    public class CopyTests : WindowTest
    {
        private string output;

        // starts the window beside a stand-in device, copying to a folder of the test's
        private PicsAidWin StartCopying(params string[] pictures)
        {
            // The device must exist before Start so that Shown finds it.
            MakeDevice(true, pictures);
            PicsAidWin win = Start();
            output = Path.Combine(folder, "out");
            win.Controls["textCopyFolder"].Text = output;
            return win;
        }

        private static void Copy(PicsAidWin win)
        {
            ((Button)win.Controls["btnCopy"]).PerformClick();
        }

        private string[] Copied()
        {
            // Names are sorted; the result is empty when the folder was never created.
            return Directory.Exists(output) ? Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name).ToArray() : new string[0];
        }

        // the blank test pictures are black; the watermark's text is drawn in white
        private static bool HasWatermark(string path)
        {
            // Any pixel with red above 200 counts as watermark.
            using (Bitmap bitmap = new Bitmap(path))
                return Enumerable.Range(0, bitmap.Width).Any(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y).R > 200));
        }

        [Fact]
        public void QueuedPhotosAreCopiedWatermarkedAfterTrialMode()
        {
            PicsAidWin win = StartCopying("Photos/A/a.jpg", "Photos/A/b.png", "Photos/B/c.jpg");
            ListView photos = (ListView)win.Controls["listPhotos"];
            // Items 0 and 2 are a.jpg and c.jpg, because albums A and B are read in sorted order.
            photos.Items[0].Checked = true;
            photos.Items[2].Checked = true;
            // Only the trial dialog (3) appears, since the queue is not empty.
            Answer("btnOk");
            Copy(win);
            Assert.Equal(new[] { 3 }, dialogsSeen);
            Assert.Equal(new[] { "a.jpg", "c.jpg" }, Copied());
            Assert.True(HasWatermark(Path.Combine(output, "a.jpg")));
            // The device's own file must stay unmarked.
            Assert.False(HasWatermark(Path.Combine(folder, "E:\\", "Photos", "A", "a.jpg")));
            Assert.Equal(output, win.settings.getSetting("copyFolderPath"));
            Assert.Contains("2 photos copied", win.Controls["labelStatus"].Text);
        }

        [Fact]
        public void NoSelectionAsksWhatToCopyBuyCopiesNothingAndAtMost25AreCopied()
        {
            // Makes 26 photos, 10.jpg to 35.jpg.
            PicsAidWin win = StartCopying(Enumerable.Range(10, 26).Select(n => "Photos/A/" + n + ".jpg").ToArray());
            // Cancelling dialog 2 ends the copy before any file is written.
            Answer("btnCancel");
            Copy(win);
            // with no browser (as under Mono) a message box tells the buy page's address
            Answer("btnWholeiPod", "btnUnlock");
            Copy(win);
            Assert.Empty(Copied());
            Answer("btnWholeiPod", "btnOk");
            Copy(win);
            // The runs show 2; then 2, 3 and the message box (-1); then 2, 3.
            Assert.Equal(new[] { 2, 2, 3, -1, 2, 3 }, dialogsSeen);
            Assert.Equal(25, Copied().Length);
        }

        [Fact]
        public void ExistingFileIsSkippedOrGetsSimilarName()
        {
            PicsAidWin win = StartCopying("Photos/A/a.jpg", "Photos/A/b.jpg");
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(output, "a.jpg"), "older");
            File.WriteAllText(Path.Combine(output, "b.jpg"), "older");
            // a.jpg is skipped; b.jpg gets "b (1).jpg" and action 3 is remembered, so the next run
            // asks no dialog 4.
            Answer("btnWholeiPod", "btnOk", "btnSkip", "checkAlwaysUseThisAction+btnUseSimilarName");
            Copy(win);
            Assert.Equal("older", File.ReadAllText(Path.Combine(output, "a.jpg")));
            Assert.Equal(new[] { "a.jpg", "b (1).jpg", "b.jpg" }, Copied());
            Answer("btnWholeiPod", "btnOk");
            Copy(win);
            Assert.Equal(new[] { 2, 3, 4, 4, 2, 3 }, dialogsSeen);
            // Second run: a.jpg becomes "a (1).jpg" and b.jpg, with "b (1).jpg" taken, becomes "b
            // (2).jpg".
            Assert.Equal(new[] { "a (1).jpg", "a.jpg", "b (1).jpg", "b (2).jpg", "b.jpg" }, Copied());
        }
    }
}
