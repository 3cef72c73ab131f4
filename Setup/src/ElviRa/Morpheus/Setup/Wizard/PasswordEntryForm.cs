/*
 * A wizard page takes a value typed twice into masked boxes and enables Next only when both agree
 * after trimming and are not blank. Each edit in either box sets the error label, then
 * re-evaluates UserText to toggle Next. The constructor runs that toggle once, so Next starts
 * disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Install;

namespace ElviRa.Morpheus.Setup.Wizard
{
	/// <summary>
	/// Two masked boxes; a value counts only when both match after trimming.
	/// </summary>
	public class PasswordEntryForm : BaseForm
	{
		private Label label1;
		private TextBox textBox1;
		private TextBox textBox2;
		private Label lblError;

		private System.ComponentModel.IContainer components;

		public PasswordEntryForm(FormInfo info) : base(info)
		{
			// This must come before ControlNextButton, because UserText reads the text boxes,
			// which are created here.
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
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.lblError = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			panel1.Controls.Add(lblError);
			panel1.Controls.Add(textBox2);
			panel1.Controls.Add(textBox1);
			panel1.Controls.Add(label1);
			// 
			// label1
			// 
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(376, 25);
			label1.TabIndex = 0;
			// 
			// textBox1
			// 
			textBox1.Location = new System.Drawing.Point(0, 45);
			textBox1.Name = "textBox1";
			textBox1.PasswordChar = '*';
			textBox1.Size = new System.Drawing.Size(376, 20);
			textBox1.TabIndex = 1;
			textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// textBox2
			// 
			textBox2.Location = new System.Drawing.Point(0, 84);
			textBox2.Name = "textBox2";
			textBox2.PasswordChar = '*';
			textBox2.Size = new System.Drawing.Size(376, 20);
			textBox2.TabIndex = 2;
			textBox2.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
			// 
			// lblError
			// 
			lblError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			lblError.Location = new System.Drawing.Point(0, 117);
			lblError.Name = "lblError";
			lblError.Size = new System.Drawing.Size(376, 25);
			lblError.TabIndex = 3;
			//
			this.BackEnabled = true;
			this.ClientSize = new System.Drawing.Size(392, 276);
			this.Name = "ConfirmationTextEntryForm";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			ConfirmInput();
			ControlNextButton();
		}

		private void textBox2_TextChanged(object sender, System.EventArgs e)
		{
			ConfirmInput();
			ControlNextButton();
		}

		private void ConfirmInput()
		{
			// Compares raw text, so entries that differ only by outer spaces show the error yet
			// still yield a UserText.
			lblError.Text = textBox1.Text == textBox2.Text ? "" : "Please confirm input";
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
			get { return label1.Text;}
			set { label1.Text = value; }
		}

		public string UserText
		{
			get
			{
				string entry1 = textBox1.Text.Trim();
				string entry2 = textBox2.Text.Trim();

				// Blank input never counts, even when both boxes are equal.
				if (entry1.Length == 0)	return null;
				// For example, "  pw " and "pw" both trim to "pw", so "pw" is returned, while "pw"
				// and "pW" differ and give null.
				return entry1 == entry2 ? entry1 : null;
			}
			set
			{
				// Assigning textBox1.Text raises TextChanged when the text changes, which
				// refreshes the label and the Next button.
				if (value == null)
				{
					value = String.Empty;
				}
				// Only the first box is filled, so a preset value stays unconfirmed until retyped
				// in the second box.
				textBox1.Text = value.Trim();;
			}
		}
	}
}
