/*
 * Error page built in code inside the constructor: a heading, a read-only rich text box for the
 * error, and a link that opens the setup log. An Exit button sits in the Next button's place and
 * acts as the form's cancel button. SetButtons can hide Back, Next and Cancel so that only Exit
 * remains. LogFilePath stores the path in the link's data, and the click handler opens that path
 * through the shell.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace ElviRa.Setup.Wizard
{
	public class ErrorForm : BaseForm
	{
        private Label _heading;
        
        private readonly RichTextBox _errorMessage;
        
        private Button buttonExit;
        private LinkLabel linkLogFile;
		
		private string _logFilePath;

		public ErrorForm(FormInfo info) : base(info)
		{
			Name = "ErrorForm";

			_heading = new Label();
			_heading.Font = StandardFont;
			_heading.Location = new Point(0, 0);
			_heading.Size = new Size(MaxControlWidth, 22);
			_heading.TabIndex = 1;
			_heading.Text = _defaultHeaderText;

			_errorMessage = new RichTextBox();
			_errorMessage.Location = new Point(_heading.Location.X, _heading.Size.Height);
			_errorMessage.Size = new Size(MaxControlWidth, 200);
			_errorMessage.TabIndex = 2;
            _errorMessage.ReadOnly = true;
            _errorMessage.BackColor = Color.White;

			linkLogFile = new LinkLabel();
			linkLogFile.Text = @"Open Setup Log";
			linkLogFile.AutoSize = true;
			// Aligns the auto-sized link's right edge with the message box's right edge and places
			// it 8 pixels below the box.
			linkLogFile.Location = new Point(_errorMessage.Location.X + _errorMessage.Size.Width - linkLogFile.Size.Width, _errorMessage.Location.Y +
				_errorMessage.Size.Height + 8);
			linkLogFile.LinkClicked += LogFileClicked;

			buttonExit = new Button();
			buttonExit.Size = new Size(75, 25);
			// Uses the same location as Next, so Exit covers Next's spot and is the only visible
			// button once SetButtons(false) runs.
			buttonExit.Location = new Point(buttonNext.Location.X, buttonNext.Location.Y);
			buttonExit.Text = @"Exit";
			
			CancelButton = buttonExit;

			SuspendLayout();
			panel1.SuspendLayout();
			
			Controls.Add(buttonExit);
			panel1.Controls.Add(_heading);
			panel1.Controls.Add(_errorMessage);
			panel1.Controls.Add(linkLogFile);
			
			panel1.ResumeLayout();
			ResumeLayout();
		}

        public string ErrorMessage
		{
			get { return _errorMessage.Rtf; }
			set
			{
                _errorMessage.Text = value;
			}
		}

		public string LogFilePath
		{
			get { return _logFilePath; }
			set
			{
				_logFilePath = value;
				linkLogFile.Links.Clear();
				// Replaces any earlier link with one that covers the whole link text and carries
				// the path as its LinkData.
				linkLogFile.Links.Add(0, linkLogFile.Text.Length, _logFilePath);
			}
		}

		/// <summary>
		/// Uses RichTextBox.LoadFile with a path only, which expects the file to be in rich text
		/// format.
		/// </summary>
		public void LoadLogFile(string path)
		{
			_errorMessage.LoadFile(path);
		}

		public void SetButtons(bool visible)
		{
			buttonNext.Visible = visible;
			// Back and Cancel copy Next's visibility, so all three change together.
			buttonBack.Visible = buttonNext.Visible;
			buttonCancel.Visible = buttonNext.Visible;
		}

		private void LogFileClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			using (Process.Start(e.Link.LinkData.ToString())) {}
		}

		private static readonly string _defaultHeaderText = @"Setup was unable to complete the actions requested.";
	}
}
