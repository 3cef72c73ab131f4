/*
 * Welcome page with a header label in the large font and a body label that fills the rest of the
 * panel, less 8 pixels. HeaderText and BodyText replace the default texts.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard
{
	public class WelcomeScreenForm : BaseForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label panelText;
        private System.ComponentModel.IContainer components;

		public WelcomeScreenForm(FormInfo info) : base(info)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.panelText = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelText);
			this.panel1.Controls.Add(this.label1);

			this.label1.Font = this.LargeFont;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
			this.label1.TabIndex = 0;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Text = "Thank you for choosing Agility.";

			panelText.Location = new System.Drawing.Point(0, label1.Height);
			panelText.Name = "panelText";
			panelText.Size = new System.Drawing.Size(MaxControlWidth, panel1.Height-label1.Height-8);
			panelText.TabIndex = 1;
			panelText.TabStop = false;
			panelText.BackColor = System.Drawing.Color.Transparent;

			this.panelText.Font = this.StandardFont;
			this.panelText.Text = @"This program is used to create, or manage, a Agility instance on this machine.  Installation and management tasks typically take just a few minutes.  

The image on the left highlights the actions being performed by setup.  If you have questions or need additional information, click the help icon in the top right.";
			this.Name = "TextPanelForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public string HeaderText
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		public string BodyText
		{
			get { return panelText.Text; }
			set { panelText.Text = value; }
		}
	}
}
