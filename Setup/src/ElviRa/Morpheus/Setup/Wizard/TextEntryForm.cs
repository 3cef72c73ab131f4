/*
 * Wizard form with a header label and a single-line text box; Next is enabled only while the box
 * holds non-blank text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Install;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class TextEntryForm : BaseForm
	{
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TextBox textBox1;

		private System.ComponentModel.IContainer components;

		public TextEntryForm(FormInfo info) : base(info)
		{
			InitializeComponent();

			ControlNextButton();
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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			panel1.Controls.AddRange(new Control[]{textBox1, label1});

			// 
			// label1
			// 
			label1.Font = StandardFont;
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
			label1.TabIndex = 0;
			// 
			// textBox1
			// 
			textBox1.Location = new System.Drawing.Point(0, label1.Height);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(MaxControlWidth, 20);
			textBox1.TabIndex = 1;
			textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// TextEntryForm
			// 
			this.Name = "TextEntryForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs on every text change, so Next always follows the current input.
		/// </summary>
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			ControlNextButton();
		}

		private void ControlNextButton()
		{
			buttonNext.Enabled = (UserText != null);
		}

		protected override Control DefaultFocus
		{
			get
			{
				return textBox1;
			}
		}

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

		public string UserText
		{
			get
			{
				// Surrounding whitespace is dropped and blank input reads as null, which is what
				// disables Next.
				string entry = textBox1.Text.Trim();
				if (entry.Length == 0)
					return null;
				return entry;
			}
			set
			{
				// Null is stored as an empty box, so the getter then returns null.
				if (value == null)
				{
					value = String.Empty;
				}
				textBox1.Text = value.Trim();;
			}
		}
	}
}
