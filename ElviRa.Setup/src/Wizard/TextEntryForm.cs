/*
 * Wizard page with a header label and one text box. Next is enabled only while the trimmed text is
 * non-empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard {
	public class TextEntryForm : BaseForm {
		private Label label1;
		private TextBox textBox1;
		private IContainer components;

		public TextEntryForm(FormInfo info) : base(info) {
			InitializeComponent();
			// Sets the initial Next state before any typing, so an empty box starts with Next
			// disabled.
			ControlNextButton();
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label1);
            // 
            // label1
            // 
            this.label1.Font = StandardFont;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
            this.label1.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, this.label1.Size.Height);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // TextEntryForm
            // 
            this.Name = "TextEntryForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		private void textBox1_TextChanged(object sender, System.EventArgs e) {
			ControlNextButton();
		}

		private void ControlNextButton() {
			// UserText is null for empty or whitespace-only input, so for example "  " keeps Next
			// disabled.
			buttonNext.Enabled = UserText != null;
		}

		protected override Control DefaultFocus 
		{
			// The text box gets focus when the page is shown.
			get { return textBox1; }
		}

		public string HeaderText
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		public string UserText
		{
			get
			{
				string text = textBox1.Text.Trim();
				// Surrounding whitespace is removed and blank input reads as null.
				return (text.Length == 0) ? null : text;
			}
			set
			{
				// Null is stored as empty text, and stored values are trimmed too.
				textBox1.Text = ((value == null) ? string.Empty : value).Trim();
			}
		}
	}
}
