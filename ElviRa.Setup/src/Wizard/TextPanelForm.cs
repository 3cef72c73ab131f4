/*
 * Wizard page that shows a header line above a block of body text; both are plain labels exposed
 * as properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard {
	public class TextPanelForm : BaseForm {
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label panelText;
		private System.ComponentModel.IContainer components;

		public TextPanelForm(FormInfo info) : base(info) {
			InitializeComponent();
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
		/// <summary>
		/// The header sits at the top and the body label fills the panel below it, leaving an
		/// 8-pixel bottom margin.
		/// </summary>
		private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.panelText = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelText);
            this.panel1.Controls.Add(this.label1);
            // 
            // label1
            // 
            this.label1.Font = StandardFont;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(this.panel1.Size.Width, 30);
            this.label1.TabIndex = 0;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            // 
            // panelText
            // 
            this.panelText.Location = new System.Drawing.Point(0, this.label1.Height);
            this.panelText.Name = "panelText";
            this.panelText.Size = new System.Drawing.Size(MaxControlWidth, this.panel1.Height - this.label1.Height - 8);
            this.panelText.TabIndex = 1;
            this.panelText.TabStop = false;
            this.panelText.BackColor = System.Drawing.Color.Transparent;
            // 
            // TextPanelForm
            // 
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
