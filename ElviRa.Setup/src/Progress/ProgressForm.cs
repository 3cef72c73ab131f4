/*
 * A wizard-styled window that shows a wait message, a progress bar and a read-only text box of
 * current actions. Each public update method can be called from any thread; from a foreign thread
 * it queues itself onto the form's UI thread with BeginInvoke and returns at once, so callers
 * never block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElviRa.Setup.Wizard;

namespace ElviRa.Setup.Progress
{
    public class ProgressForm : BaseForm
    {
        private delegate void CloseDelegate();
        private delegate void SetActionTextDelegate(string text);
        private delegate void ProgressBarDelegate(int amount);

        private ProgressBar _progressbar;
        private Label _waitmessage;
        private TextBox _infotext;

        public ProgressForm(string waitmessage, FormInfo info)
            : base(info)
        {
            InitializeComponent();
            if (waitmessage != null) WaitMessage = waitmessage;
            // The form only shows progress, so Cancel is disabled and Back and Next are hidden.
            buttonCancel.Enabled = false;
            buttonBack.Visible = false;
            buttonNext.Visible = false;
        }

        public string WaitMessage
        {
            set
            {
                _waitmessage.Text = value;
            }
        }


        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the controls vertically with 8-pixel gaps: wait message at the top, progress bar
        /// below it, and the info text filling the rest of the panel height.
        /// </summary>
        private void InitializeComponent()
        {
            _progressbar = new ProgressBar();
            _waitmessage = new Label();
            _infotext = new TextBox();
            panel1.SuspendLayout();

            panel1.Controls.Add(_infotext);
            panel1.Controls.Add(_waitmessage);
            panel1.Controls.Add(_progressbar);

            _progressbar.Location = new Point(0, _waitmessage.Size.Height + 8);
            _progressbar.Name = "_progressbar";
            _progressbar.Size = new Size(MaxControlWidth, 25);
            _progressbar.TabIndex = 0;

            _waitmessage.Font = StandardFont;
            _waitmessage.Location = new Point(0, 0);
            _waitmessage.Name = "_waitmessage";
            _waitmessage.Size = new Size(MaxControlWidth, 30);
            _waitmessage.TabIndex = 1;

            _infotext.Cursor = Cursors.WaitCursor;
            _infotext.Location = new Point(0, _progressbar.Location.Y + _progressbar.Size.Height + 8);
            _infotext.Multiline = true;
            _infotext.Name = "_infotext";
            _infotext.ReadOnly = true;
            _infotext.Size = new Size(MaxControlWidth, panel1.Size.Height - (_infotext.Location.Y + 8));
            _infotext.TabIndex = 4;
            _infotext.Text = "";
            _infotext.BackColor = Color.White;

            Cursor = Cursors.WaitCursor;
            Name = "ProgressForm";

            panel1.ResumeLayout(false);
        }
        #endregion

        public void SafeClose()
        {
            if (InvokeRequired)
            {
                // Close is queued on the UI thread; closing the form ends its Application.Run
                // loop.
                BeginInvoke(new CloseDelegate(Close));
                return;
            }
            Close();
        }

        public void SetActionText(string text)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread with the same text, and that call takes the
                // direct path.
                BeginInvoke(new SetActionTextDelegate(SetActionText), new object[] { text });
                return;
            }
            _infotext.Text = text;
        }

        public void PrepareProgressBar(int amount)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ProgressBarDelegate(PrepareProgressBar), new object[] { amount });
                return;
            }
            // Maximum is set relative to the current value. For example, Value 3 and amount 5 give
            // Maximum 8, so exactly 5 more steps fill the bar.
            _progressbar.Maximum = _progressbar.Value + amount;
        }

        public void AdvanceProgressBar(int amount)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ProgressBarDelegate(AdvanceProgressBar), new object[] { amount });
                return;
            }
            // Increment keeps Value within Minimum and Maximum; a negative amount moves the bar
            // back.
            _progressbar.Increment(amount);
        }

    }
}
