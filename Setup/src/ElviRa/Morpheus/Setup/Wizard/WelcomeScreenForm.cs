/*
 * Builds the opening page: a large-font greeting and a body label filling the rest of the content
 * panel. Both texts can be replaced through HeaderText and BodyText.
 */
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class WelcomeScreenForm : BaseForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label panelText;
		private System.ComponentModel.IContainer components;

		public WelcomeScreenForm(FormInfo info)
			: base(info)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the components container, when present, before the base form's own cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.panelText = new System.Windows.Forms.Label();
      this.SuspendLayout();
			panel1.SuspendLayout();
			panel1.Controls.Add(this.panelText);
			panel1.Controls.Add(this.label1);	

			this.label1.Font = LargeFont;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
			this.label1.TabIndex = 0;
      this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Text = "Thank you for choosing Agility.";
		
			this.panelText.Location = new System.Drawing.Point(0, label1.Height);
			this.panelText.Name = "panelText";
      this.panelText.Size = new System.Drawing.Size(MaxControlWidth, panel1.Height - label1.Height - EdgePadding);
			this.panelText.TabIndex = 1;
			this.panelText.TabStop = false;
      this.panelText.BackColor = System.Drawing.Color.Transparent;
			this.panelText.Font = StandardFont;
			this.panelText.Text = "This program is used to create, or manage, the Data Mart database and ETL.  Installation and management tasks typically take just a few minutes.  \r\n"+
				"\t\t\t\r\n"+
				"The image on the left highlights the actions being performed by setup.  If you have questions or need additional information, click the help icon in the top right.";
		
			this.Name = "TextPanelForm";
			panel1.ResumeLayout(false);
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
