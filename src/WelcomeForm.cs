/*
 * Agreement dialog whose accept and decline buttons return OK or Cancel.
 */
using System.Windows.Forms;

namespace BetaUploader
{
    public partial class WelcomeForm : Form
    {
        public WelcomeForm()
        {
            InitializeComponent();
        }
    }
}
