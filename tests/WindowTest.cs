using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PicsAid.Tests
{
    /// <summary>
    /// Each test gets its own settings folder (XDG_CONFIG_HOME, where Mono puts ApplicationData) and
    /// working directory, and a timer answers the program's dialogs as a user clicks them.
    /// </summary>
    public abstract class WindowTest : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        protected readonly List<int> dialogsSeen = new List<int>();
        private readonly Queue<string> answers = new Queue<string>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private Form answered;

        protected WindowTest()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            Environment.CurrentDirectory = folder;
            timer.Interval = 20;
            timer.Tick += AnswerDialog;
            timer.Start();
        }

        // Each dialog that opens takes the next answer: names of its controls joined by '+', each
        // check box ticked and each button clicked; with no answer left it is closed. A message
        // box is seen as -1 and closed.
        protected void Answer(params string[] clicks)
        {
            foreach (string click in clicks)
                answers.Enqueue(click);
        }

        private void AnswerDialog(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is PicsAidWin || form == answered || !form.Visible)
                    continue;
                answered = form;
                PicsAidDialog dialog = form as PicsAidDialog;
                dialogsSeen.Add(dialog == null ? -1 : dialog.dialogType);
                if (dialog == null || answers.Count == 0)
                {
                    form.Close();
                    return;
                }
                string[] names = answers.Dequeue().Split('+');
                // clicked once the tick is over, since Mono's timer does not tick inside its own tick
                dialog.BeginInvoke((MethodInvoker)delegate
                {
                    foreach (string name in names)
                    {
                        Control control = dialog.Controls[name];
                        if (control is CheckBox)
                            ((CheckBox)control).Checked = true;
                        else
                            ((Button)control).PerformClick();
                    }
                });
                return;
            }
        }

        // starts the window as Main does
        protected static PicsAidWin Start()
        {
            PicsAidWin win = new PicsAidWin();
            win.Show();
            Pump();
            return win;
        }

        // lays out a stand-in device as drive E in the working directory, with blank pictures
        protected void MakeDevice(bool photoDatabase, params string[] pictures)
        {
            string root = Path.Combine(folder, "E:\\");
            Directory.CreateDirectory(Path.Combine(root, "iPod_Control"));
            Directory.CreateDirectory(Path.Combine(root, "Photos"));
            if (photoDatabase)
                File.WriteAllText(Path.Combine(root, "Photos", "Photo Database"), "");
            foreach (string picture in pictures)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, picture)));
                using (Bitmap bitmap = new Bitmap(40, 30))
                    bitmap.Save(Path.Combine(root, picture), ImageFormat.Jpeg);
            }
        }

        // sends the window the system's message for a volume arriving or removed (mask: its drives)
        protected static void SendDriveChange(PicsAidWin win, int change, int mask)
        {
            DEV_BROADCAST_VOLUME volume = new DEV_BROADCAST_VOLUME();
            volume.dbcv_size = Marshal.SizeOf(volume);
            volume.dbcv_devicetype = 2;
            volume.dbcv_unitmask = mask;
            IntPtr lParam = Marshal.AllocHGlobal(volume.dbcv_size);
            Marshal.StructureToPtr(volume, lParam, false);
            object[] message = { Message.Create(win.Handle, 0x219, (IntPtr)change, lParam) };
            typeof(PicsAidWin).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(win, message);
            Marshal.FreeHGlobal(lParam);
        }

        protected static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                form.Close();
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(folder, true);
        }
    }
}
