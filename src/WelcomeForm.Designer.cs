using System.Drawing;
using System.Windows.Forms;

namespace BetaUploader
{
    partial class WelcomeForm
    {
        private void InitializeComponent()
        {
            agreementLabel = new Label { Location = new Point(12, 12), Size = new Size(360, 130), Text = "This beta build is confidential, unfinished and may crash.\r\n\r\n"
                + "After you play, the launcher offers to send the game's logs and crash dumps to the beta team; decline, and it never asks." };
            acceptButton = new Button { DialogResult = DialogResult.OK, Location = new Point(216, 150), Text = "I accept" };
            declineButton = new Button { DialogResult = DialogResult.Cancel, Location = new Point(297, 150), Text = "Decline" };
            AcceptButton = acceptButton;
            CancelButton = declineButton;
            ClientSize = new Size(384, 185);
            Controls.AddRange(new Control[] { agreementLabel, acceptButton, declineButton });
            Text = "Beta agreement";
        }

        private Label agreementLabel;
        private Button acceptButton;
        private Button declineButton;
    }
}
