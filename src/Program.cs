/*
 * Launches a configured application and, once it exits, may show an upload form. Two flags,
 * whether the agreement was accepted and whether uploads are allowed, are kept as strings under a
 * fixed per-user registry key. Four helpers read and write values in that key or in a named child
 * key. Main reads both flags and shows the welcome dialog if the agreement is not yet recorded. It
 * then scans the arguments for URL and path overrides, starts the application with all arguments
 * forwarded, waits for it to exit and, if uploads are allowed, offers the upload form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace DragonCommanderBeta
{
    static class Program
    {
        /// <summary>
        /// Opens the child key read-only and returns defaultString when either the key or the value
        /// is missing. A stored value that is not a string, such as a DWORD, makes the cast throw.
        /// </summary>
        public static string ReadSubRegValue(string subKey, string key, string defaultString)
        {
            RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey subKeyKey = currentUserKey.OpenSubKey("Software\\Selnotra Studios\\Beta Uploader\\" + subKey);
            if (subKeyKey != null)
            {
                object o = subKeyKey.GetValue(key, defaultString);
                subKeyKey.Close();
                return (string)o;
            }
            else return defaultString;
        }

        /// <summary>
        /// Same lookup as ReadSubRegValue, but on the base key itself.
        /// </summary>
        public static string ReadRegValue(string key, string defaultString)
        {
            RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey subKeyKey = currentUserKey.OpenSubKey("Software\\Selnotra Studios\\Beta Uploader");
            if (subKeyKey != null)
            {
                object o = subKeyKey.GetValue(key, defaultString);
                subKeyKey.Close();
                return (string)o;
            }
            else return defaultString;
        }

        /// <summary>
        /// Opens the child key for writing, creating it and any missing parents if needed. The
        /// value is always stored as a string.
        /// </summary>
        public static void WriteSubRegValue(string subKey, string key, string value)
        {
            RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey subKeyKey = currentUserKey.OpenSubKey("Software\\Selnotra Studios\\Beta Uploader\\" + subKey, true);
            if (subKeyKey == null)
            {
                subKeyKey = currentUserKey.CreateSubKey("Software\\Selnotra Studios\\Beta Uploader\\" + subKey);
            }
            subKeyKey.SetValue(key, value);
            subKeyKey.Close();
        }

        /// <summary>
        /// Same as WriteSubRegValue, but writes into the base key.
        /// </summary>
        public static void WriteRegValue(string key, string value)
        {
            RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey subKeyKey = currentUserKey.OpenSubKey("Software\\Selnotra Studios\\Beta Uploader", true);
            if (subKeyKey == null)
            {
                subKeyKey = currentUserKey.CreateSubKey("Software\\Selnotra Studios\\Beta Uploader");
            }
            subKeyKey.SetValue(key, value);
            subKeyKey.Close();
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] arguments)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool hasAcceptedBetaAgreement = false;
            // The check ignores case and surrounding spaces, so " YES " counts as accepted. Any
            // other value, or no value at all, means not accepted.
            string agreementString = Program.ReadRegValue("BetaAccepted", "no");
            if (agreementString.ToLower().Trim() == "yes")
            {
                hasAcceptedBetaAgreement = true;
            }

            bool allowUploadNoMatterWhat = true;
            // Uploads stay allowed unless the stored value is exactly "no", ignoring case and
            // spaces.
            string allowUploadString = Program.ReadRegValue("BetaUploadAllowed", "yes");
            if (allowUploadString.ToLower().Trim() == "no")
            {
                allowUploadNoMatterWhat = false;
            }

            // The dialog appears only once. BetaAccepted is written as "yes" whatever the result,
            // and cancelling also stores "no" for BetaUploadAllowed, so uploads stay off on later
            // runs.
            if (!hasAcceptedBetaAgreement)
            {
                var welcome = new BetaUploader.WelcomeForm();
                DialogResult welcomeResult = welcome.ShowDialog();
                if (welcomeResult != DialogResult.OK)
                {
                    allowUploadNoMatterWhat = false;
                    Program.WriteRegValue("BetaUploadAllowed", "no");
                }
                hasAcceptedBetaAgreement = true;
                Program.WriteRegValue("BetaAccepted", "yes");
            }

            // Always true by this point, because the block above sets it.
            if (hasAcceptedBetaAgreement)
            {
                string testURL = null;
                string betaPath = null;
                foreach (string arg in arguments)
                {
                    if (arg.ToLower() == "/testurl")
                    {
                        testURL = BetaUploader.Properties.Settings.Default.DownloadTestURL;
                       
                    }
                    if (arg.ToLower().StartsWith("/url=http://"))
                    {
                        testURL = arg.Substring("/url=".Length);
                    }
                    if (arg.ToLower() == "/testpath")
                    {
                        betaPath = BetaUploader.Properties.Settings.Default.ApplicationTestPath;
                    }
                    if (arg.ToLower().StartsWith("/path="))
                    {
                        betaPath = arg.Substring("/path=".Length);
                    }
                }
           
                var startInfo = new ProcessStartInfo();
                // Each argument is added after a space with no quoting, so an argument that
                // contains spaces splits apart in the child process.
                foreach (string arg in arguments)
                {
                    startInfo.Arguments += " " + arg;
                }
                startInfo.Arguments += " /frontloader 00000000-0000-0000-0000-000000000000";

                startInfo.FileName = BetaUploader.Properties.Settings.Default.Application;
                startInfo.WorkingDirectory = "";
                // An override path is used only if the directory exists; otherwise the folder this
                // program started from is used.
                if (betaPath != null && System.IO.Directory.Exists(betaPath))
                {
                    startInfo.WorkingDirectory = betaPath;
                }
                if (startInfo.WorkingDirectory == "")
                {
                    startInfo.WorkingDirectory = Application.StartupPath;
                }

                // If the executable is not found, Main returns without launching anything or
                // showing an upload form.
                if (System.IO.File.Exists(startInfo.WorkingDirectory + "\\" + BetaUploader.Properties.Settings.Default.Application))
                {
                    startInfo.FileName = startInfo.WorkingDirectory + "\\" + BetaUploader.Properties.Settings.Default.Application;
                    using (var process = Process.Start(startInfo))
                    {
                        // Blocks until the launched application exits, so the upload form can only
                        // appear after it closes.
                        process.WaitForExit();

                        if (allowUploadNoMatterWhat)
                        {
                            UploadForm upload = new UploadForm();
                            // testURL is null unless an argument set it. The form runs only when
                            // ShouldUpload returns true.
                            if (upload.ShouldUpload(testURL))
                            {
                                Application.Run(upload);
                            }
                        }
                    }
                }
            }

        }
    }
}
