/*
 * Wizard form showing a header above a read-only, multi-line text area whose content is set
 * through BodyText.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class TextPanelForm : BaseForm
	{
		private Label label1;
		private TextBox textBox1;

		private System.ComponentModel.IContainer components;

		public TextPanelForm(FormInfo info) : base(info)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// The body box starts below the 30-pixel header and fills the panel to 8 pixels above its
		/// bottom. It is left out of the tab order.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			panel1.Controls.Add(textBox1);
			panel1.Controls.Add(label1);
			
			// 
			// label1
			// 
			label1.Font = StandardFont;
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
			label1.TabIndex = 0;
			// 
			// textBox1
			// 
			textBox1.BackColor = Color.White;
			textBox1.Location = new System.Drawing.Point(0, label1.Size.Height);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(MaxControlWidth, panel1.Size.Height - textBox1.Location.Y - 8);
			textBox1.TabIndex = 1;
			textBox1.TabStop = false;
			textBox1.ReadOnly = true;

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
			get
			{
				return label1.Text;
			}
			set
			{
				label1.Text = value;
			}
		}

		public string BodyText
		{
			get
			{
				return textBox1.Text;
			}
			set
			{
				textBox1.Text = value;
			}
		}
	}
}
