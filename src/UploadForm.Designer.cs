using System.Drawing;
using System.Windows.Forms;

namespace DragonCommanderBeta
{
    partial class UploadForm
    {
        private void InitializeComponent()
        {
            questionLabel = new Label { Location = new Point(12, 12), Size = new Size(360, 30), Text = "The game left these reports. Send them to the beta team?" };
            reportList = new ListBox { Location = new Point(12, 45), Size = new Size(360, 95) };
            uploadButton = new Button { Location = new Point(216, 150), Text = "Upload" };
            uploadButton.Click += uploadButton_Click;
            cancelButton = new Button { Location = new Point(297, 150), Text = "Cancel" };
            cancelButton.Click += cancelButton_Click;
            ClientSize = new Size(384, 185);
            Controls.AddRange(new Control[] { questionLabel, reportList, uploadButton, cancelButton });
            Text = "Beta reports";
        }

        private Label questionLabel;
        private ListBox reportList;
        private Button uploadButton;
        private Button cancelButton;
    }
}
