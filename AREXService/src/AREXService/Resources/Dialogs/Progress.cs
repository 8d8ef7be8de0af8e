using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TELRETIA.AREXService.Resources.Dialogs
{
    /// <summary>
    /// Raised when the user presses Break.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>
    /// The progress window of the TELRETIA system: header and text labels, a bar of Steps steps and a
    /// Break button (Buttons = 1). It can instead drive a host's tool strip controls (ConnectExternal).
    /// ShowProgress does not block: a caller that runs no message loop (a worker thread, a console
    /// host) gets the window on a UI thread of its own, and the members hand their work on to it.
    /// </summary>
    public class Progress : Form
    {
        public event ProgressEventHandler ProgressEventHandler;

        private Label labelHeader = new Label();
        private Label labelText = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private Button buttonBreak = new Button();
        private ToolStripProgressBar externalBar;
        private ToolStripLabel externalHeader;
        private ToolStripLabel externalText;
        private long buttons;

        public Progress()
        {
            Text = "TELRETIA";
            ClientSize = new Size(400, 116);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            labelHeader.SetBounds(12, 10, 376, 18);
            labelText.SetBounds(12, 30, 376, 18);
            progressBar.SetBounds(12, 52, 376, 20);
            buttonBreak.Text = "Break";
            buttonBreak.SetBounds(313, 82, 75, 24);
            buttonBreak.Visible = false;
            buttonBreak.Click += delegate
            {
                ProgressEventArgs e = new ProgressEventArgs();
                e.Break = true;
                if (ProgressEventHandler != null)
                    ProgressEventHandler(this, e);
            };
            Controls.AddRange(new Control[] { labelHeader, labelText, progressBar, buttonBreak });
        }

        private void Run(MethodInvoker Action)
        {
            if (InvokeRequired)
                Invoke(Action);
            else
                Action();
        }

        public bool GetVisible()
        {
            return Visible;
        }

        public void SetVisible(bool Value)
        {
            Run(delegate { Visible = Value; });
        }

        public void ConnectExternal(ToolStripProgressBar ProgressBar, ToolStripLabel HeaderLabel, ToolStripLabel Label)
        {
            externalBar = ProgressBar;
            externalHeader = HeaderLabel;
            externalText = Label;
        }

        public void SetIcon(Icon Icon)
        {
            Run(delegate { this.Icon = Icon; });
        }

        /// <summary>
        /// Shows the window, owned by Parent when this thread runs a message loop. With external
        /// controls connected there is no window.
        /// </summary>
        public void ShowProgress(IWin32Window Parent)
        {
            if (externalBar != null)
                return;

            if (Application.MessageLoop)
            {
                Show(Parent);
                return;
            }

            ManualResetEvent shown = new ManualResetEvent(false);
            Shown += delegate { shown.Set(); };
            Thread window = new Thread(delegate() { Application.Run(this); });
            window.SetApartmentState(ApartmentState.STA);
            window.IsBackground = true;
            window.Start();
            shown.WaitOne();
        }

        /// <summary>
        /// Closes the window; true once it is closed, after which this dialog is not used again.
        /// </summary>
        public bool CloseProgress()
        {
            if (IsHandleCreated)
                Run(delegate { Close(); });
            return true;
        }

        public int Steps
        {
            get { return progressBar.Maximum; }
            set
            {
                Run(delegate
                {
                    progressBar.Maximum = value;
                    if (externalBar != null)
                        externalBar.Maximum = value;
                });
            }
        }

        public int Position
        {
            get { return progressBar.Value; }
            set
            {
                Run(delegate
                {
                    progressBar.Value = value;
                    if (externalBar != null)
                        externalBar.Value = value;
                });
            }
        }

        public string LabelHeader
        {
            get { return labelHeader.Text; }
            set
            {
                Run(delegate
                {
                    labelHeader.Text = value;
                    if (externalHeader != null)
                        externalHeader.Text = value;
                });
            }
        }

        public string LabelText
        {
            get { return labelText.Text; }
            set
            {
                Run(delegate
                {
                    labelText.Text = value;
                    if (externalText != null)
                        externalText.Text = value;
                });
            }
        }

        public long Buttons
        {
            get { return buttons; }
            set
            {
                buttons = value;
                Run(delegate { buttonBreak.Visible = (value & 1) != 0; });
            }
        }

        public void Step()
        {
            Position = Math.Min(Position + 1, Steps);
        }

        public void StepBack()
        {
            Position = Math.Max(Position - 1, 0);
        }
    }
}
