/*
 * Reads a device laid out as drive E and checks albums, table counts and the copy queue. Sends
 * drive arrival and removal messages to the window's WndProc to test how it follows the device.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PicsAid.Tests
{
    public class DeviceTests : WindowTest
    {
        /// <summary>
        /// In a volume unit mask, bit 0 is drive A, so bit 4 is E and bit 5 is F.
        /// </summary>
        private const int Arrival = 0x8000, RemoveComplete = 0x8004, DriveE = 1 << 4, DriveF = 1 << 5;

        private static int Rows(PicsAidWin win, string table)
        {
            return win.data.Tables[table].Rows.Count;
        }

        [Fact]
        public void DeviceIsReadShownQueuedAndFollowed()
        {
            // notes.txt is skipped because of its extension.
            MakeDevice(true, "Photos/Holidays/a.jpg", "Photos/Holidays/b.png", "Photos/Family/c.jpg", "Photos/Family/notes.txt");
            PicsAidWin win = Start();
            ListBox albums = (ListBox)win.Controls["listAlbums"];
            ListView photos = (ListView)win.Controls["listPhotos"];
            Assert.Empty(dialogsSeen);
            // Family comes first because the paths are sorted.
            Assert.Equal(new[] { "Family", "Holidays" }, albums.Items.Cast<string>());
            // 2 albums, 3 photos, 3 links and 3 list items.
            Assert.Equal(new[] { 2, 3, 3, 3 }, new[] { Rows(win, "DeviceAlbums"), Rows(win, "DevicePhotos"), Rows(win, "DeviceAlbumsPhotos"), photos.Items.Count });

            albums.SelectedIndex = 1;
            Assert.Equal(new[] { "a.jpg", "b.png" }, photos.Items.Cast<ListViewItem>().Select(item => item.Text));
            photos.Items[1].Checked = true;
            Assert.Equal(1, Rows(win, "DevicePhotosToCopy"));

            // Removing a drive other than the loaded one changes nothing.
            SendDriveChange(win, RemoveComplete, DriveF);
            Assert.Equal(3, Rows(win, "DevicePhotos"));
            SendDriveChange(win, RemoveComplete, DriveE);
            // The copy queue keeps its row while every other table and list is emptied.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, new[] { Rows(win, "DeviceAlbums"), Rows(win, "DevicePhotos"), Rows(win, "DeviceAlbumsPhotos"), albums.Items.Count, photos.Items.Count, Rows(win, "DevicePhotosToCopy") });

            SendDriveChange(win, Arrival, DriveE);
            Assert.Equal(3, Rows(win, "DevicePhotos"));
            // The same thumbnail index comes back, so b.png is checked again.
            Assert.Equal(new[] { "b.png" }, photos.CheckedItems.Cast<ListViewItem>().Select(item => item.Text));
        }

        [Fact]
        public void MissingPhotoDatabaseAsksHardRecovery()
        {
            // d.jpg lies outside Photos, so only a whole-drive read finds it.
            MakeDevice(false, "Photos/Holidays/a.jpg", "DCIM/d.jpg");
            // Cancel at start loads nothing; hard recovery on arrival reads both pictures.
            Answer("btnCancel", "btnHardRecovery");
            PicsAidWin win = Start();
            Assert.Equal(0, Rows(win, "DevicePhotos"));
            SendDriveChange(win, Arrival, DriveE);
            Assert.Equal(new[] { 1, 1 }, dialogsSeen);
            Assert.Equal(2, Rows(win, "DevicePhotos"));
        }
    }
}
