using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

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

        private System.ComponentModel.Container components = null;

        public PicsAidWin()
        {
            // initialize control
            InitializeComponent();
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
            this.ResumeLayout(false);
        }
    }
}
