/*
 * Finds a drive whose root holds an iPod_Control folder and reads its pictures into the
 * PicsAidData tables. Each picture gets a thumbnail in imageListPhotos, and each folder becomes an
 * album. Checking photos in the list keeps a copy queue keyed by thumbnail index. Copy takes the
 * queued photos, or asks which ones, keeps at most 25 and writes watermarked copies to the chosen
 * folder. The tables, the thumbnail indices and the unmanaged path strings in photo_obj must stay
 * in step, so readDevice always empties them through clearDevice before adding rows. Each failure
 * goes through reportError, which logs it, sends the log and shows it in the status line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using PrivaZa;

namespace PicsAid
{
    /// <summary>
    /// The program's main window; its dialogs read and write the public fields below.
    /// </summary>
    public class PicsAidWin : Form
    {
        /// <summary>
        /// PicsAidDialog reads this flag while building the no-device message.
        /// </summary>
        public bool isiTunesInstalled;
        /// <summary>
        /// Set by dialog 2: 0 copies every device photo, any other value copies the photos on
        /// display.
        /// </summary>
        public int photosSelection;
        public bool dontShowAgainNoDeviceDetected;
        /// <summary>
        /// 0 asks each time; 1 overwrites, 2 skips and 3 picks a similar name (see copyPhoto).
        /// </summary>
        public int fileAlreadyExistsAction;
        internal PrivaZaErrorLog errorLog;
        internal PrivaZaAppSettings settings;
        internal PrivaZaDriveDetector driveDetector;
        /// <summary>
        /// Holds DeviceAlbums, DevicePhotos, DeviceAlbumsPhotos and the copy queue
        /// DevicePhotosToCopy; Rows.Find is used on DevicePhotos and on the queue, so both need a
        /// primary key.
        /// </summary>
        internal PicsAidData data;
        // letter of the drive whose device is loaded
        private String deviceDrive;
        /// <summary>
        /// Extensions are compared after ToLower, so ".JPG" matches too.
        /// </summary>
        private static readonly String[] pictureExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        private ListBox listAlbums;
        private ListView listPhotos;
        private ImageList imageListPhotos;
        private TextBox textCopyFolder;
        private Button btnCopy;
        private Label labelStatus;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Defaults are set before loadSettings, so values saved in the file replace them.
        /// </summary>
        public PicsAidWin()
        {
            // create the parts the window holds; the error log makes the PicsAid folder first
            errorLog = new PrivaZaErrorLog();
            settings = new PrivaZaAppSettings();
            settings.settingsFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\PicsAid\\settings.xml";
            driveDetector = new PrivaZaDriveDetector();
            data = new PicsAidData();
            settings.setDefaultSetting("dontShowAgainNoDeviceDetected", false);
            settings.setDefaultSetting("copyFolderPath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            settings.setDefaultSetting("logsServerUrl", errorLog.logsServerUrl);
            settings.loadSettings();
            dontShowAgainNoDeviceDetected = (bool)settings.getSetting("dontShowAgainNoDeviceDetected");
            errorLog.logsServerUrl = (String)settings.getSetting("logsServerUrl");
            // Only the presence of this registry key is tested; the key is never read.
            isiTunesInstalled = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Apple Computer, Inc.\\iTunes") != null;
            // initialize control
            InitializeComponent();
            // textCopyFolder exists only after InitializeComponent, so this line must come after
            // it.
            textCopyFolder.Text = (String)settings.getSetting("copyFolderPath");
        }

        // an iPod in disk mode is a drive whose root holds iPod_Control
        private static bool isDevice(String drive)
        {
            // For drive "E" this checks for the folder "E:\iPod_Control".
            return Directory.Exists(Path.Combine(drive + ":\\", "iPod_Control"));
        }

        /// <summary>
        /// Drives A to Z are scanned, and only the first device found is read.
        /// </summary>
        private void PicsAidWin_Shown(object sender, EventArgs e)
        {
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                if (isDevice(letter.ToString()))
                {
                    readDevice(letter.ToString());
                    return;
                }
            }
            if (!dontShowAgainNoDeviceDetected)
            {
                // The dialog is modal, so a "don't show again" tick is already in the field when
                // the next line saves it.
                new PicsAidDialog(this, 0, new String[0]).ShowDialog(this);
                settings.setSetting("dontShowAgainNoDeviceDetected", dontShowAgainNoDeviceDetected);
            }
        }

        // reads the device's albums and photos into data and shows them
        private void readDevice(String drive)
        {
            String root = drive + ":\\";
            String readPath = Path.Combine(root, "Photos");
            // without its Photo Database the iPod's database is taken as corrupted
            if (!File.Exists(Path.Combine(readPath, "Photo Database")))
            {
                // Only OK (hard recovery) goes on, and it reads the whole drive from its root
                // instead of Photos.
                if (new PicsAidDialog(this, 1, new String[0]).ShowDialog(this) != DialogResult.OK)
                    return;
                readPath = root;
            }
            // clearDevice sets deviceDrive to null, so it has to run before deviceDrive is
            // assigned; it also restarts ids at 1 and thumbnail indices at 0.
            clearDevice();
            deviceDrive = drive;
            Dictionary<String, long> albumIds = new Dictionary<String, long>();
            String[] files;
            try
            {
                // Any listing failure ends the read with the tables already empty.
                files = Directory.GetFiles(readPath, "*", SearchOption.AllDirectories);
            }
            catch (Exception error)
            {
                reportError("Read error", "The device " + root + " could not be read.", error);
                return;
            }
            // Sorting gives album ids in path order; for example Photos\Family gets id 1 and
            // Photos\Holidays gets id 2, and the album list relies on this.
            Array.Sort(files);
            foreach (String file in files)
            {
                if (Array.IndexOf(pictureExtensions, Path.GetExtension(file).ToLower()) < 0)
                    continue;
                try
                {
                    // A failure here only skips this file; the loop goes on with the next one.
                    readPhoto(file, albumIds);
                }
                catch (Exception error)
                {
                    reportError("Read error", "The photo " + file + " could not be read.", error);
                }
            }
            fillPhotos(data.Tables["DevicePhotos"].Select());
        }

        // adds a photo, and the album of its folder, with its thumbnail
        private void readPhoto(String file, Dictionary<String, long> albumIds)
        {
            // The thumbnail is made first, so a file that cannot be decoded throws before any row
            // is added and indices stay in step.
            using (Image image = Image.FromFile(file))
            {
                imageListPhotos.Images.Add(new Bitmap(image, imageListPhotos.ImageSize));
            }
            String folder = Path.GetDirectoryName(file);
            if (!albumIds.ContainsKey(folder))
            {
                // Album ids count up from 1 in the same order as listAlbums entries, so list index
                // + 1 is the id.
                albumIds[folder] = data.Tables["DeviceAlbums"].Rows.Count + 1;
                data.Tables["DeviceAlbums"].Rows.Add(albumIds[folder], Path.GetFileName(folder));
                listAlbums.Items.Add(Path.GetFileName(folder));
            }
            long photoId = data.Tables["DevicePhotos"].Rows.Count + 1;
            // photo_obj holds an unmanaged copy of the path that only clearDevice frees; the image
            // index is that of the thumbnail just added.
            data.Tables["DevicePhotos"].Rows.Add(photoId, Marshal.StringToHGlobalUni(file), imageListPhotos.Images.Count - 1);
            data.Tables["DeviceAlbumsPhotos"].Rows.Add(albumIds[folder], photoId);
        }

        // empties the tables but the copy queue, and the lists
        private void clearDevice()
        {
            // the DataSet does not free what photo_obj points to
            foreach (DataRow photo in data.Tables["DevicePhotos"].Rows)
                Marshal.FreeHGlobal((IntPtr)photo["photo_obj"]);
            // Clearing the image list restarts thumbnail numbering at 0.
            listPhotos.Items.Clear();
            listAlbums.Items.Clear();
            imageListPhotos.Images.Clear();
            data.Clear();
            deviceDrive = null;
        }

        // shows the photos, checked when queued for copy
        private void fillPhotos(IEnumerable<DataRow> photos)
        {
            listPhotos.Items.Clear();
            foreach (DataRow photo in photos)
            {
                // Reads the file name back from the unmanaged path; the short cast matches the
                // column's type.
                ListViewItem item = new ListViewItem(Path.GetFileName(Marshal.PtrToStringUni((IntPtr)photo["photo_obj"])), (short)photo["photo_imageindex"]);
                // The row is kept in Tag so that the copy step and the check handler can reach it.
                item.Tag = photo;
                // The queue is keyed by thumbnail index, so photos on a re-read device keep their
                // checks when their order is the same.
                item.Checked = data.Tables["DevicePhotosToCopy"].Rows.Find(photo["photo_imageindex"]) != null;
                listPhotos.Items.Add(item);
            }
        }

        private void listAlbums_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected, for example after clearDevice.
            if (listAlbums.SelectedIndex < 0)
                return;
            // albums are listed in the order of their ids
            long albumId = listAlbums.SelectedIndex + 1;
            List<DataRow> photos = new List<DataRow>();
            // Every link row is scanned; in the tests, index 1 gives id 2 and Holidays' a.jpg and
            // b.png.
            foreach (DataRow link in data.Tables["DeviceAlbumsPhotos"].Rows)
            {
                if ((long)link["album_id"] == albumId)
                    photos.Add(data.Tables["DevicePhotos"].Rows.Find(link["photo_id"]));
            }
            fillPhotos(photos);
        }

        private void listPhotos_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            object index = ((DataRow)e.Item.Tag)["photo_imageindex"];
            DataRow queued = data.Tables["DevicePhotosToCopy"].Rows.Find(index);
            // The state is compared first, because fillPhotos can raise this event for photos
            // already queued, and adding a duplicate key would throw.
            if (e.Item.Checked && queued == null)
                data.Tables["DevicePhotosToCopy"].Rows.Add(index);
            else if (!e.Item.Checked && queued != null)
                data.Tables["DevicePhotosToCopy"].Rows.Remove(queued);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            List<DataRow> photos = new List<DataRow>();
            // Photos are gathered in table order, not in the order they were checked.
            foreach (DataRow photo in data.Tables["DevicePhotos"].Rows)
            {
                if (data.Tables["DevicePhotosToCopy"].Rows.Find(photo["photo_imageindex"]) != null)
                    photos.Add(photo);
            }
            if (photos.Count == 0)
            {
                if (new PicsAidDialog(this, 2, new String[0]).ShowDialog(this) != DialogResult.OK)
                    return;
                // 0 means the whole device; otherwise the photos in listPhotos.Items are taken.
                if (photosSelection == 0)
                    photos.AddRange(data.Tables["DevicePhotos"].Select());
                else
                    foreach (ListViewItem item in listPhotos.Items)
                        photos.Add((DataRow)item.Tag);
            }
            // nothing registers the program, so every copy runs in trial mode: 25 pictures, watermarked
            if (new PicsAidDialog(this, 3, new String[0]).ShowDialog(this) != DialogResult.OK)
                return;
            // Keeps the first 25 photos; with 26 photos named 10.jpg to 35.jpg, 35.jpg is dropped.
            if (photos.Count > 25)
                photos.RemoveRange(25, photos.Count - 25);
            String folder = textCopyFolder.Text;
            try
            {
                // An existing folder passes; an existing file at that path throws.
                Directory.CreateDirectory(folder);
            }
            catch (Exception error)
            {
                reportError("Copy error", "The folder " + folder + " could not be created.", error);
                return;
            }
            // The folder is saved only after it could be created.
            settings.setSetting("copyFolderPath", folder);
            int copied = 0;
            // Cleared so that only this run's failures can show; reportError writes each failure
            // here.
            labelStatus.Text = "";
            foreach (DataRow photo in photos)
            {
                String source = Marshal.PtrToStringUni((IntPtr)photo["photo_obj"]);
                try
                {
                    // Skipped files return false and are not counted.
                    if (copyPhoto(source, folder))
                        copied++;
                }
                catch (Exception error)
                {
                    reportError("Copy error", "The photo " + source + " could not be copied.", error);
                }
            }
            // the last failure's message, if any, stays after the count
            labelStatus.Text = copied + " photos copied to " + folder + ". " + labelStatus.Text;
        }

        // writes a failure to the day's log, sends the log to the logs server and tells the user
        private void reportError(String title, String message, Exception error)
        {
            // Each failure both writes the log and sends it.
            errorLog.writeLog(title, message, error.ToString(), Environment.OSVersion.ToString());
            errorLog.sendLog(Application.ProductName, Application.ProductVersion, "");
            labelStatus.Text = message;
        }

        // copies a photo into folder with the trial's watermark; false when it is skipped
        private bool copyPhoto(String source, String folder)
        {
            // The target keeps the source's file name.
            String target = Path.Combine(folder, Path.GetFileName(source));
            if (File.Exists(target))
            {
                int action = fileAlreadyExistsAction;
                if (action == 0)
                {
                    DialogResult result = new PicsAidDialog(this, 4, new String[] { Path.GetFileName(target) }).ShowDialog(this);
                    // OK maps to overwrite (1), Retry to similar name (3), and any other result to
                    // skip (2); this answer holds for this file even when it is not remembered.
                    action = result == DialogResult.OK ? 1 : result == DialogResult.Retry ? 3 : 2;
                }
                if (action == 2)
                    return false;
                // a similar name is the first free "name (n).ext"
                for (int n = 1; action == 3 && File.Exists(target); n++)
                    target = Path.Combine(folder, Path.GetFileNameWithoutExtension(source) + " (" + n + ")" + Path.GetExtension(source));
            }
            using (Image image = Image.FromFile(source))
            using (Bitmap copy = new Bitmap(image))
            {
                using (Graphics graphics = Graphics.FromImage(copy))
                {
                    // Black text one pixel lower and to the right, then white on top, keeps the
                    // mark readable on both light and dark pictures.
                    graphics.DrawString("PicsAid Trial", Font, Brushes.Black, 3, 3);
                    graphics.DrawString("PicsAid Trial", Font, Brushes.White, 2, 2);
                }
                // Saving with the source's RawFormat keeps its format, for example JPEG.
                copy.Save(target, image.RawFormat);
            }
            return true;
        }

        // follows drives as they come and go
        protected override void WndProc(ref Message m)
        {
            // True when the detector handled a drive change; status 1 is an arrival and 0 a
            // removal.
            if (driveDetector.WndProc(ref m))
            {
                // An arriving device replaces the loaded one; a removal clears only when it is the
                // loaded drive.
                if (driveDetector.status == 1 && isDevice(driveDetector.currentDrive))
                    readDevice(driveDetector.currentDrive);
                else if (driveDetector.status == 0 && driveDetector.currentDrive == deviceDrive)
                    clearDevice();
            }
            // Always passed on, whether the detector handled the message or not.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new PicsAidWin());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // components owns imageListPhotos.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires Shown, album selection, check and Copy handlers; CheckBoxes enables ItemChecked,
        /// and the 64x64 size is what readPhoto scales thumbnails to.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listAlbums = new System.Windows.Forms.ListBox();
            this.listPhotos = new System.Windows.Forms.ListView();
            this.imageListPhotos = new System.Windows.Forms.ImageList(this.components);
            this.textCopyFolder = new System.Windows.Forms.TextBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listAlbums
            // 
            this.listAlbums.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.listAlbums.Location = new System.Drawing.Point(12, 12);
            this.listAlbums.Name = "listAlbums";
            this.listAlbums.Size = new System.Drawing.Size(160, 420);
            this.listAlbums.TabIndex = 0;
            this.listAlbums.SelectedIndexChanged += new System.EventHandler(this.listAlbums_SelectedIndexChanged);
            // 
            // listPhotos
            // 
            this.listPhotos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listPhotos.CheckBoxes = true;
            this.listPhotos.LargeImageList = this.imageListPhotos;
            this.listPhotos.Location = new System.Drawing.Point(180, 12);
            this.listPhotos.Name = "listPhotos";
            this.listPhotos.Size = new System.Drawing.Size(568, 420);
            this.listPhotos.TabIndex = 1;
            this.listPhotos.UseCompatibleStateImageBehavior = false;
            this.listPhotos.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listPhotos_ItemChecked);
            // 
            // imageListPhotos
            // 
            this.imageListPhotos.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListPhotos.ImageSize = new System.Drawing.Size(64, 64);
            // 
            // textCopyFolder
            // 
            this.textCopyFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textCopyFolder.Location = new System.Drawing.Point(12, 445);
            this.textCopyFolder.Name = "textCopyFolder";
            this.textCopyFolder.Size = new System.Drawing.Size(656, 20);
            this.textCopyFolder.TabIndex = 2;
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.Location = new System.Drawing.Point(673, 443);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 23);
            this.btnCopy.TabIndex = 3;
            this.btnCopy.Text = "Copy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.Location = new System.Drawing.Point(12, 480);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(736, 30);
            this.labelStatus.TabIndex = 4;
            // 
            // PicsAidWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 520);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.textCopyFolder);
            this.Controls.Add(this.listPhotos);
            this.Controls.Add(this.listAlbums);
            this.Name = "PicsAidWin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PicsAid";
            this.Shown += new System.EventHandler(this.PicsAidWin_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
