/*
 * Shows a small message dialog whose layout is picked by an integer type: 0 no device, 1 hard
 * recovery, 2 no photo selection, 3 trial mode, 4 duplicate file. The constructor stores the
 * owning window, builds every control, then sets which buttons are visible and fills in the title
 * and message for that type. Button handlers write the user's choice into fields of the owning
 * window (photosSelection, fileAlreadyExistsAction, dontShowAgainNoDeviceDetected) and then close.
 * Most choice buttons also carry a DialogResult that the caller can read after the dialog closes.
 * A type outside 0–4 leaves every control visible and keeps the placeholder texts "Title" and
 * "Message".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PicsAid
{
    public class PicsAidDialog : Form
    {
        /// <summary>
        /// Owning window that handlers write choices into; it must not be null, because type 0
        /// reads isiTunesInstalled from it in the constructor.
        /// </summary>
        public PicsAidWin mainWin;
        private Button btnHardRecoveryInfo;
        /// <summary>
        /// Layout selector passed to the constructor; type 4 is the duplicate-file layout.
        /// </summary>
        public int dialogType;
        private Button btnUnlock;
        private CheckBox checkAlwaysUseThisAction;
        private Button btnOverwrite;
        private Button btnSkip;
        private Button btnUseSimilarName;
        private CheckBox checkSimilarName;
        private Button btnMoreInfoOnDiskMode;
        private Button btnCancel;
        private Button btnOk;
        private Label labelMessage;
        private Label labelTitle;
        private CheckBox checkDontShowAgain;
        private Button btnAllDisplayedPhotos;
        private Button btnWholeiPod;
        private Button btnHardRecovery;

        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // build a dialog box according to its type
        // 0 => No Device Detected, 1 => Hard recovery, 2 => No Photos Selection , 3 => Trial Mode
        public PicsAidDialog(PicsAidWin handler, int type, String[] messages)
        {
            mainWin = handler;
            dialogType = type;
            // initialize control
            InitializeComponent();

            // Each branch sets the visibility of all thirteen buttons and checkboxes, because
            // InitializeComponent leaves them all visible and stacked on the same row.
            if (dialogType == 0)            // 0 => No Device Detected
            {
                btnCancel.Visible = false;
                btnWholeiPod.Visible = false;
                btnAllDisplayedPhotos.Visible = false;
                btnOk.Visible = true;
                btnMoreInfoOnDiskMode.Visible = true;
                checkDontShowAgain.Visible = true;
                btnHardRecovery.Visible = false;
                btnHardRecoveryInfo.Visible = false;
                btnUnlock.Visible = false;
                checkAlwaysUseThisAction.Visible = false;
                btnOverwrite.Visible = false;
                btnSkip.Visible = false;
                btnUseSimilarName.Visible = false;
                labelTitle.Text = "No Device Detected";
                labelMessage.Text = "Please make sure your iPod/iPhone is plugged in. If your are using an iPod (iPod Touch excluded) " +
                    "please make sure it is set to enable its Disk Mode.";
                // The iTunes hint is appended only when the owner reports iTunes missing, so the
                // label can grow to three lines; AutoSize on the label and form absorbs this.
                if(!mainWin.isiTunesInstalled)
                    labelMessage.Text +=  "\r\nIf you are using an iPhone or iPod Touch you have to have iTunes installed.";
            }
            else if (dialogType == 1)    // 1 => Hard recovery
            {
                btnCancel.Visible = true;
                btnWholeiPod.Visible = false;
                btnAllDisplayedPhotos.Visible = false;
                btnOk.Visible = false;
                btnMoreInfoOnDiskMode.Visible = false;
                checkDontShowAgain.Visible = false;
                btnHardRecovery.Visible = true;
                btnHardRecoveryInfo.Visible = true;
                btnUnlock.Visible = false;
                checkAlwaysUseThisAction.Visible = false;
                btnOverwrite.Visible = false;
                btnSkip.Visible = false;
                btnUseSimilarName.Visible = false;
                labelTitle.Text = "Hard Recovery";
                labelMessage.Text = "It seems that your iPod's database is corrupted or you have chosen to enter into Hard Redovery Mode,, " +
                    "would you like to perform a hard recovery to :";
            }
            else if (dialogType == 2)  // 2 => No Photos Selection 
            {
                btnCancel.Visible = true;
                btnWholeiPod.Visible = true;
                btnAllDisplayedPhotos.Visible = true;
                btnOk.Visible = false;
                btnMoreInfoOnDiskMode.Visible = false;
                checkDontShowAgain.Visible = false;
                btnHardRecovery.Visible = false;
                btnHardRecoveryInfo.Visible = false;
                btnUnlock.Visible = false;
                checkAlwaysUseThisAction.Visible = false;
                btnOverwrite.Visible = false;
                btnSkip.Visible = false;
                btnUseSimilarName.Visible = false;
                labelTitle.Text = "No Selection";
                labelMessage.Text = "You haven't selected any photo to copy, what you would like to copy :";
            }
            else if (dialogType == 3)      // 3 => Trial Mode
            {
                btnCancel.Visible = false;
                btnWholeiPod.Visible = false;
                btnAllDisplayedPhotos.Visible = false;
                btnOk.Visible = true;
                btnMoreInfoOnDiskMode.Visible = false;
                checkDontShowAgain.Visible = false;
                btnHardRecovery.Visible = false;
                btnHardRecoveryInfo.Visible = false;
                btnUnlock.Visible = true;
                checkAlwaysUseThisAction.Visible = false;
                btnOverwrite.Visible = false;
                btnSkip.Visible = false;
                btnUseSimilarName.Visible = false;
                labelTitle.Text = "PicsAid is running in Trial Mode";
                labelMessage.Text = "Only 25 pictures will be copied at a time and those pictures will carry a watermark that cannot be removed.\n" +
                    "In order to obtain quality pictures without any limitations, click on \"Buy PicsAid\", register and launch a new copy.";
            }
            else if (dialogType == 4)      // 4 => Duplicate File
            {
                btnCancel.Visible = false;
                btnWholeiPod.Visible = false;
                btnAllDisplayedPhotos.Visible = false;
                btnOk.Visible = false;
                btnMoreInfoOnDiskMode.Visible = false;
                checkDontShowAgain.Visible = false;
                btnHardRecovery.Visible = false;
                btnHardRecoveryInfo.Visible = false;
                btnUnlock.Visible = false;
                // This is the only layout that shows the "always use this action" checkbox, which
                // the three action handlers below read.
                checkAlwaysUseThisAction.Visible = true;
                btnOverwrite.Visible = true;
                btnSkip.Visible = true;
                btnUseSimilarName.Visible = true;
                labelTitle.Text = "Duplicate File";
                // Only this branch reads messages, so for type 4 the array must hold at least one
                // element or indexing throws; other types ignore it and may receive null.
                labelMessage.Text = "An older Track with the same name already exists (" + messages[0] + "). Do you want PicsAid to choose " +
                    "a Similar name ?";
            }
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, not from the finalizer path,
        /// then lets Form release its controls.
        /// </summary>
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

        /// <summary>
        /// Creates every control and places all action buttons on row y=112. Positions overlap, for
        /// example WholeiPod and HardRecovery both sit at x=12, which works because the constructor
        /// never shows them together. The DialogResult values let the caller tell choices apart:
        /// Cancel for Cancel, OK for OK, All Photos, All Displayed Photos, Hard Recovery and
        /// Overwrite, Ignore for Skip, Retry for Use Similar Name, and None for the recovery-info
        /// button, so that one does not close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = 
	            new System.ComponentModel.ComponentResourceManager(typeof(PicsAidDialog));
            this.btnMoreInfoOnDiskMode = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.checkDontShowAgain = new System.Windows.Forms.CheckBox();
            this.btnAllDisplayedPhotos = new System.Windows.Forms.Button();
            this.btnWholeiPod = new System.Windows.Forms.Button();
            this.btnHardRecovery = new System.Windows.Forms.Button();
            this.btnUnlock = new System.Windows.Forms.Button();
            this.checkAlwaysUseThisAction = new System.Windows.Forms.CheckBox();
            this.btnOverwrite = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.btnUseSimilarName = new System.Windows.Forms.Button();
            this.btnHardRecoveryInfo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnMoreInfoOnDiskMode
            // 
            this.btnMoreInfoOnDiskMode.Location = new System.Drawing.Point(124, 112);
            this.btnMoreInfoOnDiskMode.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnMoreInfoOnDiskMode.Name = "btnMoreInfoOnDiskMode";
            this.btnMoreInfoOnDiskMode.Size = new System.Drawing.Size(140, 23);
            this.btnMoreInfoOnDiskMode.TabIndex = 9;
            this.btnMoreInfoOnDiskMode.Text = "More Info on Disk Mode";
            this.btnMoreInfoOnDiskMode.UseVisualStyleBackColor = true;
            this.btnMoreInfoOnDiskMode.Click += new System.EventHandler(this.btnMoreInfoOnDiskMode_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(427, 112);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(270, 112);
            this.btnOk.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(52, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(12, 35);
            this.labelMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMessage.MaximumSize = new System.Drawing.Size(470, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(65, 17);
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "Message";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(40, 17);
            this.labelTitle.TabIndex = 5;
            this.labelTitle.Text = "Title";
            // 
            // checkDontShowAgain
            // 
            this.checkDontShowAgain.AutoSize = true;
            this.checkDontShowAgain.Location = new System.Drawing.Point(12, 116);
            this.checkDontShowAgain.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.checkDontShowAgain.Name = "checkDontShowAgain";
            this.checkDontShowAgain.Size = new System.Drawing.Size(106, 17);
            this.checkDontShowAgain.TabIndex = 10;
            this.checkDontShowAgain.Text = "Dont show again";
            this.checkDontShowAgain.UseVisualStyleBackColor = true;
            this.checkDontShowAgain.CheckedChanged += new System.EventHandler(this.checkDontShowAgain_CheckedChanged);
            // 
            // btnAllDisplayedPhotos
            // 
            this.btnAllDisplayedPhotos.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAllDisplayedPhotos.Location = new System.Drawing.Point(98, 112);
            this.btnAllDisplayedPhotos.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnAllDisplayedPhotos.Name = "btnAllDisplayedPhotos";
            this.btnAllDisplayedPhotos.Size = new System.Drawing.Size(114, 23);
            this.btnAllDisplayedPhotos.TabIndex = 11;
            this.btnAllDisplayedPhotos.Text = "All Displayed Photos";
            this.btnAllDisplayedPhotos.UseVisualStyleBackColor = true;
            this.btnAllDisplayedPhotos.Click += new System.EventHandler(this.btnAllDisplayedPhotos_Click);
            // 
            // btnWholeiPod
            // 
            this.btnWholeiPod.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnWholeiPod.Location = new System.Drawing.Point(12, 112);
            this.btnWholeiPod.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnWholeiPod.Name = "btnWholeiPod";
            this.btnWholeiPod.Size = new System.Drawing.Size(80, 23);
            this.btnWholeiPod.TabIndex = 12;
            this.btnWholeiPod.Text = "All Photos";
            this.btnWholeiPod.UseVisualStyleBackColor = true;
            this.btnWholeiPod.Click += new System.EventHandler(this.btnWholeiPod_Click);
            // 
            // btnHardRecovery
            // 
            this.btnHardRecovery.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnHardRecovery.Location = new System.Drawing.Point(12, 112);
            this.btnHardRecovery.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnHardRecovery.Name = "btnHardRecovery";
            this.btnHardRecovery.Size = new System.Drawing.Size(92, 23);
            this.btnHardRecovery.TabIndex = 15;
            this.btnHardRecovery.Text = "Hard Recovery";
            this.btnHardRecovery.UseVisualStyleBackColor = true;
            this.btnHardRecovery.Click += new System.EventHandler(this.btnHardRecovery_Click);
            // 
            // btnUnlock
            // 
            this.btnUnlock.Location = new System.Drawing.Point(180, 112);
            this.btnUnlock.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnUnlock.Name = "btnUnlock";
            this.btnUnlock.Size = new System.Drawing.Size(84, 23);
            this.btnUnlock.TabIndex = 17;
            this.btnUnlock.Text = "Buy PicsAid";
            this.btnUnlock.UseVisualStyleBackColor = true;
            this.btnUnlock.Click += new System.EventHandler(this.btnUnlock_Click);
            // 
            // checkAlwaysUseThisAction
            // 
            this.checkAlwaysUseThisAction.AutoSize = true;
            this.checkAlwaysUseThisAction.Location = new System.Drawing.Point(12, 117);
            this.checkAlwaysUseThisAction.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.checkAlwaysUseThisAction.Name = "checkAlwaysUseThisAction";
            this.checkAlwaysUseThisAction.Size = new System.Drawing.Size(133, 17);
            this.checkAlwaysUseThisAction.TabIndex = 18;
            this.checkAlwaysUseThisAction.Text = "Always use this action ";
            this.checkAlwaysUseThisAction.UseVisualStyleBackColor = true;
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOverwrite.Location = new System.Drawing.Point(151, 112);
            this.btnOverwrite.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.Size = new System.Drawing.Size(71, 23);
            this.btnOverwrite.TabIndex = 19;
            this.btnOverwrite.Text = "Overwrite";
            this.btnOverwrite.UseVisualStyleBackColor = true;
            this.btnOverwrite.Click += new System.EventHandler(this.btnOverwrite_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnSkip.Location = new System.Drawing.Point(229, 112);
            this.btnSkip.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(52, 23);
            this.btnSkip.TabIndex = 20;
            this.btnSkip.Text = "Skip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // btnUseSimilarName
            // 
            this.btnUseSimilarName.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btnUseSimilarName.Location = new System.Drawing.Point(287, 112);
            this.btnUseSimilarName.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnUseSimilarName.Name = "btnUseSimilarName";
            this.btnUseSimilarName.Size = new System.Drawing.Size(110, 23);
            this.btnUseSimilarName.TabIndex = 21;
            this.btnUseSimilarName.Text = "Use Similar Name";
            this.btnUseSimilarName.UseVisualStyleBackColor = true;
            this.btnUseSimilarName.Click += new System.EventHandler(this.btnUseSimilarName_Click);
            // 
            // btnHardRecoveryInfo
            // 
            this.btnHardRecoveryInfo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnHardRecoveryInfo.Location = new System.Drawing.Point(110, 112);
            this.btnHardRecoveryInfo.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnHardRecoveryInfo.Name = "btnHardRecoveryInfo";
            this.btnHardRecoveryInfo.Size = new System.Drawing.Size(136, 23);
            this.btnHardRecoveryInfo.TabIndex = 23;
            this.btnHardRecoveryInfo.Text = "Info on Recovery Mode";
            this.btnHardRecoveryInfo.UseVisualStyleBackColor = true;
            this.btnHardRecoveryInfo.Click += new System.EventHandler(this.btnHardRecoveryInfo_Click);
            // 
            // PicsAidDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(503, 144);
            this.Controls.Add(this.btnHardRecoveryInfo);
            this.Controls.Add(this.btnUseSimilarName);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.btnOverwrite);
            this.Controls.Add(this.checkAlwaysUseThisAction);
            this.Controls.Add(this.btnUnlock);
            this.Controls.Add(this.btnHardRecovery);
            this.Controls.Add(this.btnWholeiPod);
            this.Controls.Add(this.btnAllDisplayedPhotos);
            this.Controls.Add(this.checkDontShowAgain);
            this.Controls.Add(this.btnMoreInfoOnDiskMode);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(198, 103);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PicsAidDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PicsAid";
            this.Load += new System.EventHandler(this.PicsAidDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens the disk-mode help page and leaves the dialog open.
        /// </summary>
        private void btnMoreInfoOnDiskMode_Click(object sender, EventArgs e)
        {
            PicsAidHelpers.OpenWebPage("http://www.vendor.example/general-support/itunes-guides/enable-disk-use", this);
        }

        private void btnWholeiPod_Click(object sender, EventArgs e)
        {
            // A value of 0 means copy every photo on the device; btnAllDisplayedPhotos uses 1 for
            // only the photos currently shown.
            mainWin.photosSelection = 0;
            Close();
        }

        private void btnAllDisplayedPhotos_Click(object sender, EventArgs e)
        {
            mainWin.photosSelection = 1;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens help through PicsAidHelpers; the button's DialogResult of None keeps the dialog
        /// open.
        /// </summary>
        private void btnHardRecoveryInfo_Click(object sender, EventArgs e)
        {
            PicsAidHelpers.OpenWebPage("", this);
        }

        private void checkDontShowAgain_CheckedChanged(object sender, EventArgs e)
        {
            // Any change of the checkbox sets the flag to true and dismisses the dialog at once.
            mainWin.dontShowAgainNoDeviceDetected = true;
            Close();
        }

        private void btnMoreInfoOnThisSetting_Click(object sender, EventArgs e)
        {
            PicsAidHelpers.OpenWebPage("", this);
            Close();
        }

        private void btnHardRecovery_Click(object sender, EventArgs e)
        {
            // The choice reaches the caller only through this button's DialogResult (OK); no field
            // of the owner is written.
            Close();
        }

        private void btnUnlock_Click(object sender, EventArgs e)
        {
            // This button has no DialogResult, so closing the modal form this way reports Cancel
            // to the caller.
            PicsAidHelpers.OpenWebPage("http://www.vendor.example/products/picsaid/buy", this);
            Close();
        }

        private void btnOverwrite_Click(object sender, EventArgs e)
        {
            // The code 1 (overwrite) is stored in the owner only when the checkbox is ticked.
            // Otherwise the choice applies once and is known only through DialogResult.OK.
            if (checkAlwaysUseThisAction.Checked == true)
                mainWin.fileAlreadyExistsAction = 1;
            Close();
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            // Code 2 means skip, stored only when ticked; this button returns DialogResult.Ignore.
            if (checkAlwaysUseThisAction.Checked == true)
                mainWin.fileAlreadyExistsAction = 2;
            Close();
        }

        private void btnUseSimilarName_Click(object sender, EventArgs e)
        {
            // Code 3 means use a similar name, stored only when ticked; this button returns
            // DialogResult.Retry.
            if (checkAlwaysUseThisAction.Checked == true)
                mainWin.fileAlreadyExistsAction = 3;
            Close();
        }

        private void PicsAidDialog_Load(object sender, EventArgs e)
        {

        }
    }
}
