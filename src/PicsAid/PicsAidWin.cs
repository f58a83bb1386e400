using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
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
        public bool isiTunesInstalled;
        public int photosSelection;
        public bool dontShowAgainNoDeviceDetected;
        public int fileAlreadyExistsAction;
        internal PrivaZaErrorLog errorLog;
        internal PrivaZaAppSettings settings;
        internal PrivaZaDriveDetector driveDetector;
        internal PicsAidData data;

        private System.ComponentModel.Container components = null;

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
            settings.setDefaultSetting("logsServerUrl", "http://www.errorlogs.example/support/logs_reports.php");
            settings.loadSettings();
            dontShowAgainNoDeviceDetected = (bool)settings.getSetting("dontShowAgainNoDeviceDetected");
            isiTunesInstalled = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Apple Computer, Inc.\\iTunes") != null;
            // initialize control
            InitializeComponent();
        }

        // an iPod in disk mode is a drive whose root holds iPod_Control
        private static bool isDevice(String drive)
        {
            return Directory.Exists(Path.Combine(drive + ":\\", "iPod_Control"));
        }

        private void PicsAidWin_Shown(object sender, EventArgs e)
        {
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                if (isDevice(letter.ToString()))
                    return;
            }
            if (!dontShowAgainNoDeviceDetected)
            {
                new PicsAidDialog(this, 0, new String[0]).ShowDialog(this);
                settings.setSetting("dontShowAgainNoDeviceDetected", dontShowAgainNoDeviceDetected);
            }
        }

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
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // PicsAidWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "PicsAidWin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PicsAid";
            this.Shown += new System.EventHandler(this.PicsAidWin_Shown);
            this.ResumeLayout(false);
        }
    }
}
