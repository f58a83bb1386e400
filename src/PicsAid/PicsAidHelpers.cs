using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PicsAid
{
    /// <summary>
    /// Helpers shared by the program's forms.
    /// </summary>
    public static class PicsAidHelpers
    {
        // opens the address in the default browser; where none opens, tells the user the address
        public static void OpenWebPage(String url, IWin32Window owner)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
                MessageBox.Show(owner, "Please open this address in your web browser:\r\n" + url, "PicsAid");
            }
        }
    }
}
