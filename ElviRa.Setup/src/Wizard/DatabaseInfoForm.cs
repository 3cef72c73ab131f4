/*
 * Form that collects the SQL Server name, user name and password, with a Windows authentication
 * check box. While the box is checked, both credential text boxes are disabled, and DbUser and
 * DbPassword return empty strings whatever text they hold. The server name and user name are
 * trimmed both when read and when written; the password is not.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard
{
	public class DatabaseInfoForm : BaseForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textboxServer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkboxNtAuth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;

		private IContainer components = null;

		public DatabaseInfoForm(FormInfo info)
			: base(info)
		{
			InitializeComponent();
			// Applies the enabled state for the check box's initial unchecked value, because
			// CheckedChanged has not fired yet.
			ControlCredentials();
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
			this.textboxServer = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkboxNtAuth = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.textboxServer,
																				 this.textBox2,
																				 this.textBox1,
																				 this.label4,
																				 this.label3,
																				 this.checkboxNtAuth,
																				 this.label2,
																				 this.label1,});

			this.label1.Font = this.StandardFont;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(MaxControlWidth, HeaderLabelHeight);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please enter information required to access SQL Server.";

			this.label2.Location = new System.Drawing.Point(0, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 24);
			this.label2.TabIndex = 2;
			this.label2.Text = "SQL Server:";

			this.textboxServer.Location = new System.Drawing.Point(80, 32);
			this.textboxServer.Name = "textboxServer";
			this.textboxServer.Size = new System.Drawing.Size(panel1.Size.Width-this.textboxServer.Location.X-EdgePadding, 20);
			this.textboxServer.TabIndex = 1;
			this.textboxServer.Text = "(local)";

			this.checkboxNtAuth.Location = new System.Drawing.Point(this.textboxServer.Location.X, 72);
			this.checkboxNtAuth.Name = "checkboxNtAuth";
			this.checkboxNtAuth.Size = new System.Drawing.Size(272, 16);
			this.checkboxNtAuth.TabIndex = 2;
			this.checkboxNtAuth.Text = "Use Windows Authentication";
			this.checkboxNtAuth.CheckedChanged += new System.EventHandler(this.checkboxNtAuth_CheckedChanged);

			this.label3.Location = new System.Drawing.Point(0, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 24);
			this.label3.TabIndex = 4;
			this.label3.Text = "User name:";

			this.textBox1.Location = new System.Drawing.Point(this.textboxServer.Location.X, this.label3.Location.Y);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(MaxControlWidth-this.textBox1.Location.X, 20);
			this.textBox1.TabIndex = 3;
			this.textBox1.Text = "sa";

			this.label4.Location = new System.Drawing.Point(0, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(70, 24);
			this.label4.TabIndex = 5;
			this.label4.Text = "Password:";

			this.textBox2.Location = new System.Drawing.Point(this.textboxServer.Location.X, this.label4.Location.Y);
			this.textBox2.Name = "textBox2";
			this.textBox2.PasswordChar = '*';
			this.textBox2.Size = new System.Drawing.Size(MaxControlWidth-this.textBox2.Location.X, 20);
			this.textBox2.TabIndex = 4;
			this.textBox2.Text = "";

			this.Name = "DatabaseInfoForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void checkboxNtAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			ControlCredentials();
		}

		private void ControlCredentials()
		{
			textBox1.Enabled = !checkboxNtAuth.Checked;
			textBox2.Enabled = !checkboxNtAuth.Checked;
		}

		protected override Control DefaultFocus
		{
			get { return textboxServer; }
		}

		public string DbServer
		{
			get { return textboxServer.Text.Trim(); }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				textboxServer.Text = value.Trim();
			}
		}

		public string DbUser
		{
			get
			{
				if (checkboxNtAuth.Checked)
				{
					return string.Empty;
				}

				return textBox1.Text.Trim();
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				textBox1.Text = value.Trim();
				// An empty user name turns on Windows authentication. Through CheckedChanged this
				// also disables both credential boxes. For example, a null or whitespace user
				// gives "" and a checked box.
				checkboxNtAuth.Checked = (textBox1.Text == string.Empty);
			}
		}

		public string DbPassword
		{
			get
			{
				if (checkboxNtAuth.Checked)
				{
					return string.Empty;
				}

				return textBox2.Text;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				textBox2.Text = value;
			}
		}
	}
}
