/*
 * Starts a local HTTP listener as the logs server, makes a copy fail on folder creation, and
 * checks the status line, the log file and the form-encoded XML that was posted.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Xunit;

namespace PicsAid.Tests
{
    public class ErrorLogTests : WindowTest
    {
        [Fact]
        public void FailedCopyIsLoggedAndSentToTheLogsServer()
        {
            // Port 0 lets the system choose a free port, which is released for HttpListener to
            // use.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/";
            freePort.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // Takes exactly one request and returns its body.
            Task<string> received = Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.Close();
                return body;
            });

            // A first window saves the server URL to the settings file, so the window started next
            // loads it.
            new PicsAidWin().settings.setSetting("logsServerUrl", url + "logs");
            MakeDevice(true, "Photos/A/a.jpg");
            PicsAidWin win = Start();
            // A file where the folder should be makes CreateDirectory throw; the ampersand in the
            // path goes into the message, and the full-document match below fails if it splits the
            // form data.
            string notAFolder = Path.Combine(folder, "Tom & Jerry");
            File.WriteAllText(notAFolder, "");
            win.Controls["textCopyFolder"].Text = notAFolder;
            Answer("btnWholeiPod", "btnOk");
            ((Button)win.Controls["btnCopy"]).PerformClick();
            server.Stop();

            Assert.Contains("could not be created", win.Controls["labelStatus"].Text);
            Assert.Contains("<title>Copy error</title>", File.ReadAllText(win.errorLog.errorsFilePath));
            // Waits up to ten seconds for the post.
            Assert.True(received.Wait(10000));
            // read as a form, the way the logs server reads it
            string xmlData = HttpUtility.ParseQueryString(received.Result)["xmlData"];
            Assert.Matches("^<\\?xml.*<errors><error>.*<title>Copy error</title>.*</errors></PrivaZa>$", xmlData.Replace("\n", " "));
        }
    }
}
