/*
 * Collects a SQL Server name and the credentials to reach it on a wizard page, and returns them
 * through trimmed string properties. The constructor builds the controls and then syncs the
 * credential boxes. As a result, the user name and password fields are disabled whenever Windows
 * Authentication is checked, both at start and on each toggle. Assigning an empty DbUser checks
 * that box, and both credential getters then return empty strings.
 */
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class DatabaseInfoForm : BaseForm
    {
        private Label label1;
        private TextBox textboxServer;
        private Label label2;
        private CheckBox checkboxNtAuth;
        private Label label3;
        private Label label4;
        private TextBox textBox1;
        private TextBox textBox2;
        private System.ComponentModel.IContainer components;

        public DatabaseInfoForm(FormInfo info)
            : base(info)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the credential boxes start in the state matching
            // the checkbox, since the CheckedChanged handler does not fire for the initial
            // unchecked value.
            ControlCredentials();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            textboxServer = new TextBox();
            label2 = new Label();
            checkboxNtAuth = new CheckBox();
            label3 = new Label();
            label4 = new Label();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.AddRange(new Control[] { textBox2, textBox1, label4, label3, checkboxNtAuth, label2, textboxServer, label1 });
            // 
            // label1
            // 
            label1.Font = StandardFont;

            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
            label1.TabIndex = 0;
            label1.Text = "Header";
            // 
            // label1
            // 
            label1.Text = "Please enter information required to access SQL Server.";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(0, 38);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(75, 24);
            label2.TabIndex = 2;
            label2.Text = "SQL Server:";
            // 
            // textboxServer
            // 
            textboxServer.Location = new System.Drawing.Point(label2.Size.Width + 8, label2.Location.Y);
            textboxServer.Name = "textboxServer";
            textboxServer.Size = new System.Drawing.Size(MaxControlWidth - textboxServer.Location.X, 20);
            textboxServer.TabIndex = 1;
            textboxServer.Text = "(local)";
            // 
            // checkboxNtAuth
            // 
            checkboxNtAuth.Location = new System.Drawing.Point(
                textboxServer.Location.X, 72);
            checkboxNtAuth.Name = "checkboxNtAuth";
            checkboxNtAuth.Size = new System.Drawing.Size(272, 16);
            checkboxNtAuth.TabIndex = 2;
            checkboxNtAuth.Text = "Use Windows Authentication";
            checkboxNtAuth.CheckedChanged += new System.EventHandler(checkboxNtAuth_CheckedChanged);
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(0, 96);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(label2.Size.Width, label2.Size.Height);
            label3.TabIndex = 4;
            label3.Text = "User name:";
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(textboxServer.Location.X, label3.Location.Y);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(MaxControlWidth - textBox1.Location.X, 20);
            textBox1.TabIndex = 3;
            textBox1.Text = "sa";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(0, label3.Location.Y + label3.Size.Height + 8);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(label2.Size.Width, label2.Size.Height);
            label4.TabIndex = 5;
            label4.Text = "Password:";
            // 
            // textBox2
            // 
            textBox2.Location = new System.Drawing.Point(textboxServer.Location.X, label4.Location.Y);
            textBox2.Name = "textBox2";
            textBox2.PasswordChar = '*';
            textBox2.Size = new System.Drawing.Size(textBox1.Size.Width, textBox1.Size.Height);
            textBox2.TabIndex = 4;
            textBox2.Text = "";
            // 
            // DatabaseInfoForm
            // 
            Name = "DatabaseInfoForm";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Overwrites the header label text, replacing the placeholder text assigned in
        /// InitializeComponent.
        /// </summary>
        public string Prompt
        {
            set
            {
                label1.Text = value;
            }
        }

        private void checkboxNtAuth_CheckedChanged(object sender, System.EventArgs e)
        {
            ControlCredentials();
        }

        private void ControlCredentials()
        {
            // Both credential boxes share one Enabled flag: a checked Windows Authentication box
            // disables them, and an unchecked one enables them.
            textBox1.Enabled = textBox2.Enabled = !checkboxNtAuth.Checked;
        }

        protected override Control DefaultFocus
        {
            get
            {
                return textboxServer;
            }
        }

        /// <summary>
        /// Null becomes empty, and surrounding whitespace is removed on both set and get, so "
        /// (local) " is stored and read back as "(local)".
        /// </summary>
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
                // Derives the authentication mode from the user name: an empty or all-whitespace
                // user checks Windows Authentication, which disables the credential boxes through
                // the CheckedChanged handler. Setting DbUser therefore overrides any earlier
                // manual choice of the checkbox.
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
                // Unlike the server and user, the password is returned untrimmed, so leading or
                // trailing spaces stay part of it.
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

        public bool ServerIsLocked
        {
            // True disables only the server box; the credential fields stay governed by the
            // checkbox.
            set { textboxServer.Enabled = !value; }
        }
    }
}
