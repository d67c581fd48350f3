/*
 * Runs the launcher's private Main through reflection and judges it by the logs the game writes
 * into the report folder. Answer queues button texts that a timer clicks in turn, so dialogs
 * opened while Main blocks still get answered. Logs pile up across the Main calls within one test,
 * because only the constructor clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DragonCommanderBeta;
using Microsoft.Win32;
using Xunit;

namespace BetaUploader.Tests
{
    // Each test starts with no launcher values in the registry and no reports, in the tests' own HOME.
    public class LauncherTests
    {
        /// <summary>
        /// This is the same folder that UploadForm scans, so logs the game writes here are what it
        /// offers.
        /// </summary>
        static readonly string Reports = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Properties.Settings.Default.ReportPath);
        static readonly string Game = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game");

        public LauncherTests()
        {
            // Passing false means no exception is thrown when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Selnotra Studios", false);
            if (Directory.Exists(Reports))
            {
                Directory.Delete(Reports, true);
            }
        }

        // Runs the launcher; returns the logs that the game left.
        static string[] Main(params string[] arguments)
        {
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { arguments });
            return Directory.Exists(Reports) ? Directory.GetFiles(Reports) : new string[0];
        }

        // Answers the windows to come with the button of each text in turn.
        static void Answer(params string[] buttons)
        {
            var answers = new Queue<string>(buttons);
            var timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                // The last visible open form is taken to be the newest dialog.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form != null)
                {
                    string text = answers.Dequeue();
                    // The timer stops once the queue is empty, so a later tick can't dequeue from
                    // an empty queue and throw.
                    timer.Enabled = answers.Count > 0;
                    // The click is posted, so it runs after this tick handler returns. Single
                    // throws unless exactly one button has the text.
                    form.BeginInvoke((Action)(() => form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick()));
                }
            };
        }

        [Fact]
        public void StartsTheGameFromThePathFolderOrElseTheStartupFolderWithEveryArgument()
        {
            Program.WriteRegValue("BetaAccepted", "yes");
            Program.WriteRegValue("BetaUploadAllowed", "no");
            // Neither the given folder nor the launcher's folder holds the game, so nothing runs
            // and no log appears.
            Assert.Empty(Main("/path=none"));
            // The game gets every launcher argument in order, followed by a /frontloader pair.
            Assert.Equal("/path=" + Game + " -x /frontloader 00000000-0000-0000-0000-000000000000", File.ReadAllText(Main("/path=" + Game, "-x").Single()));
            string besideLauncher = Path.Combine(Application.StartupPath, "Game.exe");
            File.Copy(Game + "/Game.exe", besideLauncher);
            string[] logs = Main("/path=none");
            File.Delete(besideLauncher);
            // Two logs are expected: the one from the earlier run, plus one from this run, which
            // found the game beside the launcher.
            Assert.Equal(2, logs.Length);
        }

        /// <summary>
        /// A decline records BetaUploadAllowed as no. Accepting and then cancelling the upload
        /// leaves it unset.
        /// </summary>
        [Theory]
        [InlineData("no", "Decline")]
        [InlineData(null, "I accept", "Cancel")]
        public void TheAgreementIsRecordedAndADeclineSwitchesUploadsOff(string uploadAllowed, params string[] answers)
        {
            Answer(answers);
            Assert.Single(Main("/path=" + Game));
            Assert.Equal("yes", Program.ReadRegValue("BetaAccepted", null));
            Assert.Equal(uploadAllowed, Program.ReadRegValue("BetaUploadAllowed", null));
        }

        [Fact]
        public void ReportsAreOfferedTillTheUrlSwitchsAddressTakesThemOnce()
        {
            // Port 0 takes a free loopback port. It is released at once, so nothing is listening
            // when the first upload is tried.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            // No reports exist yet.
            Assert.False(new UploadForm().ShouldUpload(url));
            Program.WriteRegValue("BetaAccepted", "yes");
            Answer("Upload", "OK");
            // The upload fails, so its log stays unmarked and is offered again.
            Main("/path=" + Game, "/url=" + url);
            var received = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Records each request body and answers with an empty response.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    received.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.Close();
                }
            });
            Answer("Upload");
            string[] reports = Main("/path=" + Game, "/url=" + url);
            Assert.All(reports, r => Assert.Contains(received, body => body.Contains("filename=\"" + Path.GetFileName(r) + "\"")));
            // Two uploads are expected: the unsent log from the first run and the new one.
            Assert.Equal(2, received.Count);
            // Both logs are now marked, so nothing is left to offer.
            Assert.False(new UploadForm().ShouldUpload(null));
        }
    }
}
