/*
 * Wizard page where a check box enables a text box for a new administrator domain account. Next
 * stays enabled unless the box is checked while the account is blank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElviRa.Setup;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class AdminUsernameChangeForm : BaseForm {
		public AdminUsernameChangeForm(FormInfo info) :
				base(info)
		{
			InitializeComponent();
			// Brings the text box and the Next button into line with the initial check box state.
			ControlUsername();
		}
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private Label label1;
		private CheckBox checkBox1;
		private TextBox textBox1;
		private System.ComponentModel.IContainer components;
		private Label label2;
		private void InitializeComponent() {
				this.label1 = new System.Windows.Forms.Label();
				this.checkBox1 = new System.Windows.Forms.CheckBox();
				this.textBox1 = new System.Windows.Forms.TextBox();
				this.label2 = new System.Windows.Forms.Label();
				this.panel1.SuspendLayout();
				this.SuspendLayout();
				// 
				// panel1
				// 
				this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																																						this.checkBox1,
																																						this.textBox1,
																																						this.label1,
																																						this.label2});
				// 
				// label1
				// 
				this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(376, 25);
				this.label1.TabIndex = 0;
				this.label1.Text = "Would you like to assign a different domain account as the Agility Administrator?" +
						"";
				// 
				// checkBox1
				// 
				this.checkBox1.Location = new System.Drawing.Point(0, 45);
				this.checkBox1.Name = "checkBox1";
				this.checkBox1.Size = new System.Drawing.Size(376, 20);
				this.checkBox1.TabIndex = 1;
				this.checkBox1.Text = "Change Agility Administrator to:";
				this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
				// 
				// textBox1
				// 
				this.textBox1.Location = new System.Drawing.Point(0, 65);
				this.textBox1.Name = "textBox1";
				this.textBox1.Size = new System.Drawing.Size(376, 20);
				this.textBox1.TabIndex = 2;
				this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
				// 
				// label2
				// 
				this.label2.Location = new System.Drawing.Point(0, 100);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(376, 40);
				this.label2.TabIndex = 3;
				this.label2.Text = "Warning:  Setup will fail if the domain account for the Agility Administrator is a" +
						"lready used by an existing user.";
				// 
				// AdminUsernameChangeForm
				// 
				this.Name = "AdminUsernameChangeForm";
				this.panel1.ResumeLayout(false);
				this.ResumeLayout(false);

		}
		#endregion

		private void checkBox1_CheckedChanged(object sender, EventArgs e) {
			ControlUsername();
		}

		private void textBox1_TextChanged(object sender, EventArgs e) {
			ControlNextButton();
		}

		private void ControlNextButton() {
			// Enabled when the box is unchecked, or when the trimmed text is non-empty.
			this.buttonNext.Enabled = !checkBox1.Checked || (this.Username != null);
		}

		private void ControlUsername() {
			textBox1.Enabled = checkBox1.Checked;
			ControlNextButton();
		}

		protected override Control DefaultFocus {
			get { return this.checkBox1; }
		}

		public bool ChangeUsername {
			get {
				return this.checkBox1.Checked;
			}
			set {
				this.checkBox1.Checked = value;
				// Called directly because setting Checked to its current value raises no
				// CheckedChanged event.
				ControlUsername();
			}
		}

		public string Username {
			get {
				string text = textBox1.Text.Trim();
				// Whitespace-only text reads as null.
				return text.Length == 0 ? null : text;
			}
			set {
				if(value == null) {
					// Null clears the text box.
					value = String.Empty;
				}
				this.textBox1.Text = value.Trim();
			}
		}

	}
}
