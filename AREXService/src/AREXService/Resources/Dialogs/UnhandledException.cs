using System.Drawing;
using System.Windows.Forms;

namespace TELRETIA.AREXService.Resources.Dialogs
{
    /// <summary>
    /// The dialog that AREXEventLogHandler opens for a critical entry of the TELRETIA event log: a
    /// notice, the entry's details in detailBox and an OK button.
    /// </summary>
    public class UnhandledException : Form
    {
        public TextBox detailBox = new TextBox();
        private PictureBox logoBox = new PictureBox();
        private Label messageLabel = new Label();
        private Button okButton = new Button();

        /// <summary>
        /// Lays the dialog out and fills its notice and logo from the resources.
        /// </summary>
        public void Initialize()
        {
            Text = "TELRETIA Service";
            ClientSize = new Size(560, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;

            logoBox.Image = Properties.Resources.ICO_logo;
            logoBox.SetBounds(12, 12, 32, 32);
            messageLabel.Text = Strings.Texts.strErrorOcured;
            messageLabel.SetBounds(56, 12, 492, 32);
            detailBox.Multiline = true;
            detailBox.ReadOnly = true;
            detailBox.ScrollBars = ScrollBars.Both;
            detailBox.WordWrap = false;
            detailBox.SetBounds(12, 56, 536, 296);
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(473, 364, 75, 24);
            AcceptButton = okButton;
            Controls.AddRange(new Control[] { logoBox, messageLabel, detailBox, okButton });
            Shown += delegate { ForceForward(); };
        }

        /// <summary>
        /// Names the event source in the caption.
        /// </summary>
        public void SetSource(string Source)
        {
            Text = "TELRETIA Service - " + Source;
        }

        /// <summary>
        /// Brings the dialog in front of the other windows.
        /// </summary>
        public void ForceForward()
        {
            TopMost = true;
            Activate();
            TopMost = false;
        }
    }
}
