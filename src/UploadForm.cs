/*
 * Lists the report files in the documents report folder that are not yet marked uploaded, and on
 * Upload posts each one to the URL and marks it. ShouldUpload must run before the form is shown,
 * because it sets both fields that the click handler reads.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using BetaUploader.Properties;

namespace DragonCommanderBeta
{
    public partial class UploadForm : Form
    {
        private string uploadURL;
        private string reportFolder;

        public UploadForm()
        {
            InitializeComponent();
        }

        public bool ShouldUpload(string testURL)
        {
            // A null testURL falls back to the configured DownloadURL.
            uploadURL = testURL ?? Settings.Default.DownloadURL;
            reportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Settings.Default.ReportPath);
            // A missing folder yields no files, so ShouldUpload returns false.
            foreach (string file in Directory.Exists(reportFolder) ? Directory.GetFiles(reportFolder) : new string[0])
            {
                if (Program.ReadSubRegValue("Uploaded", Path.GetFileName(file), "no") != "yes")
                {
                    reportList.Items.Add(Path.GetFileName(file));
                }
            }
            return reportList.Items.Count > 0;
        }

        private void uploadButton_Click(object sender, EventArgs e)
        {
            var client = new WebClient();
            try
            {
                // Each file is marked only after its own upload returns, so a WebException partway
                // through leaves that file and every later one unmarked, and they are offered
                // again next time.
                foreach (string fileName in reportList.Items)
                {
                    client.UploadFile(uploadURL, Path.Combine(reportFolder, fileName));
                    Program.WriteSubRegValue("Uploaded", fileName, "yes");
                }
            }
            catch (WebException exception)
            {
                MessageBox.Show("The reports could not be sent: " + exception.Message, Text);
            }
            // The form closes whether the uploads succeeded or failed.
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
