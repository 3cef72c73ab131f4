/*
 * Shows a failure page inside the standard frame. It has a heading, a read-only rich text box for
 * the error text or a loaded log, a link that opens the setup log, and an Exit button placed over
 * Next. SetButtons can hide the usual navigation buttons, leaving Exit as the way out.
 */
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class ErrorForm : BaseForm
    {
        private static readonly string _defaultHeaderText = "Setup was unable to complete the actions requested.";
        private Label _heading;
        private readonly RichTextBox _errorMessage;

        Button buttonExit;
        private LinkLabel linkLogFile;

        private string _logFilePath;

        public ErrorForm(FormInfo info) : base(info)
        {
            Name = "ErrorForm";

            _heading = new Label();
            _heading.Font = StandardFont;
            _heading.Location = new System.Drawing.Point(0, 0);
            _heading.Size = new System.Drawing.Size(MaxControlWidth, 22);
            _heading.TabIndex = 1;
            _heading.Text = _defaultHeaderText;

            _errorMessage = new RichTextBox();
            // The message box sits directly below the 22-pixel heading and is 200 pixels tall.
            _errorMessage.Location = new System.Drawing.Point(_heading.Location.X, _heading.Size.Height);
            _errorMessage.Size = new System.Drawing.Size(MaxControlWidth, 200);
            _errorMessage.TabIndex = 2;
            _errorMessage.ReadOnly = true;
            _errorMessage.BackColor = System.Drawing.Color.White;

            linkLogFile = new LinkLabel();
            linkLogFile.Text = "Open Setup Log";
            linkLogFile.AutoSize = true;
            // Right-aligned under the message box using the label's auto-sized width, 8 pixels
            // lower. With the box at y = 22 and 200 pixels high, the link sits at y = 230.
            linkLogFile.Location = new System.Drawing.Point(
                _errorMessage.Location.X + _errorMessage.Size.Width - linkLogFile.Size.Width, 
                _errorMessage.Location.Y + _errorMessage.Size.Height + 8);

            linkLogFile.LinkClicked += LogFileClicked;

            buttonExit = new System.Windows.Forms.Button();
            buttonExit.Size = new System.Drawing.Size(75, 25);
            buttonExit.Location = new System.Drawing.Point(
                buttonNext.Location.X,
                buttonNext.Location.Y);
            buttonExit.Text = "Exit";

            // Escape now triggers Exit instead of the base Cancel button.
            this.CancelButton = buttonExit;

            this.SuspendLayout();
            panel1.SuspendLayout();

            Controls.Add(this.buttonExit);
            panel1.Controls.Add(_heading);
            panel1.Controls.Add(_errorMessage);
            panel1.Controls.Add(linkLogFile);

            panel1.ResumeLayout();
            ResumeLayout();
        }

        public string ErrorMessage
        {
            get { return _errorMessage.Rtf; }
            set { _errorMessage.Text = value; }
        }

        public string LogFilePath
        {
            get 
            { 
                return _logFilePath; 
            }
            set
            {
                _logFilePath = value;
                linkLogFile.Links.Clear();
                // One link spans the whole label text and carries the path as its LinkData, which
                // LogFileClicked passes to Process.Start.
                linkLogFile.Links.Add(0, linkLogFile.Text.Length, _logFilePath);
            }
        }

        public void LoadLogFile(string path)
        {
            // RichTextBox.LoadFile given only a path reads the file as RTF.
            _errorMessage.LoadFile(path);
        }

        public void SetButtons(bool visible)
        {
            // Back and Cancel follow Next, so all three appear or hide together. Exit is not
            // affected.
            buttonNext.Visible = visible;
            buttonBack.Visible = buttonNext.Visible;
            buttonCancel.Visible = buttonNext.Visible;
        }

        private void LogFileClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the link's path through the shell, and the using block disposes any returned
            // Process.
            using (System.Diagnostics.Process.Start(e.Link.LinkData.ToString())) { }
        }
    }
}
