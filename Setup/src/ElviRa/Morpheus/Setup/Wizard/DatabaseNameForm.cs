/*
 * Base page for choosing a database name together with the database user the application will
 * connect as. It builds a header, a combo box of names and a hidden, auto-sized panel. That panel
 * holds two radio choices (setup creates the user, or the DBA supplied one), user name and
 * password boxes, and an integrated security checkbox. Every change to those controls goes to
 * SyncControls, which subclasses implement to enable or disable controls. Subclasses also place
 * and show the panel and supply Value, ValueIsNew and SetUseExistingUser.
 */
using System;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
    internal abstract class DatabaseNameForm : BaseForm
    {
        protected Label labelHeader;
        protected ComboBox listExisting;
        protected TextBox textboxDbUsername;
        protected TextBox textboxDbPassword;
        private Label label1;
        private Label label2;
        private Label label3;
        protected RadioButton radioCreateDbUser;
        protected Panel panelExistingUser;
        protected RadioButton radioDBA;
        protected CheckBox useIntegratedSecurity;

        public DatabaseNameForm(FormInfo forminfo)
            : base(forminfo)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it subscribes to controls created there.
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            radioDBA.CheckedChanged += SomethingChanged;
            radioCreateDbUser.CheckedChanged += SomethingChanged;
            useIntegratedSecurity.CheckedChanged += SomethingChanged;
            listExisting.SelectedIndexChanged += SomethingChanged;
            textboxDbUsername.TextChanged += SomethingChanged;
            textboxDbPassword.TextChanged += SomethingChanged;
        }

        private void InitializeComponent()
        {
            labelHeader = new Label();
            listExisting = new ComboBox();
            SuspendLayout();
            panel1.SuspendLayout();

            // 
            // panel1
            // 
            panel1.Controls.AddRange(new Control[] { labelHeader });

            // 
            // labelHeader
            // 
            labelHeader.Name = "labelHeader";
            labelHeader.Size = new System.Drawing.Size(MaxControlWidth, 30);
            labelHeader.Font = StandardFont;
            labelHeader.Location = new System.Drawing.Point(0, 0);
            labelHeader.TabIndex = 1;
            //
            // radioDBA
            //
            radioDBA = new RadioButton();
            //
            // panelExistingUser
            //
            panelExistingUser = new Panel();
            //
            // textboxDbUsername
            //
            textboxDbUsername = new TextBox();
            //
            // label1
            //
            label1 = new Label();
            //
            // radioCreateDbUser
            //
            radioCreateDbUser = new RadioButton();
            //
            // textboxDbPassword
            //
            textboxDbPassword = new TextBox();
            //
            // label2
            //
            label2 = new Label();
            //
            // label3
            //
            label3 = new Label();
            //
            // useIntegratedSecurity
            //
            useIntegratedSecurity = new CheckBox();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = StandardFont;
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
            label1.TabIndex = 7;
            label1.Text = "Specify the Database User";
            //
            // radioCreateDbUser
            //
            radioCreateDbUser.Checked = true;
            radioCreateDbUser.Location = new System.Drawing.Point(0, label1.Size.Height);
            radioCreateDbUser.Name = "radioCreateDbUser";
            radioCreateDbUser.Size = new System.Drawing.Size(MaxControlWidth, 20);
            radioCreateDbUser.TabIndex = 5;
            radioCreateDbUser.TabStop = true;
            radioCreateDbUser.Text = "Setup will create a database user for this connection";
            //
            // radioDBA
            //
            radioDBA.Location = new System.Drawing.Point(0, radioCreateDbUser.Location.Y + radioCreateDbUser.Size.Height + 8);
            radioDBA.Name = "radioDBA";
            radioDBA.Size = new System.Drawing.Size(MaxControlWidth, 20);
            radioDBA.TabIndex = 6;
            radioDBA.TabStop = true;
            radioDBA.Text = "My DBA provided me a user for this connection";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(0, radioDBA.Location.Y + radioDBA.Size.Height + 4);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 13);
            label2.TabIndex = 10;
            label2.Text = "Username:";
            //
            // textboxDbUsername
            //
            textboxDbUsername.Location = new System.Drawing.Point(label2.Size.Width, label2.Location.Y);
            textboxDbUsername.Name = "textboxDbUsername";
            textboxDbUsername.Size = new System.Drawing.Size(MaxControlWidth - textboxDbUsername.Location.X, 20);
            textboxDbUsername.TabIndex = 7;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(0, textboxDbUsername.Location.Y + textboxDbUsername.Size.Height + 4);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(label2.Size.Width, 13);
            label3.TabIndex = 11;
            label3.Text = "Password:";
            //
            // textboxDbPassword
            //
            textboxDbPassword.Location = new System.Drawing.Point(label3.Size.Width, label3.Location.Y);
            textboxDbPassword.Name = "textboxDbPassword";
            textboxDbPassword.Size = new System.Drawing.Size(MaxControlWidth - textboxDbPassword.Location.X, 20);
            textboxDbPassword.TabIndex = 8;
            //
            // useIntegratedSecurity
            //
            useIntegratedSecurity.AutoSize = true;
            useIntegratedSecurity.Location = new System.Drawing.Point(0, textboxDbPassword.Location.Y + textboxDbPassword.Size.Height + 8);
            useIntegratedSecurity.Name = "useIntegratedSecurity";
            useIntegratedSecurity.Size = new System.Drawing.Size(MaxControlWidth, 20);
            useIntegratedSecurity.TabIndex = 9;
            useIntegratedSecurity.TabStop = true;
            useIntegratedSecurity.Text = "Use Integrated Security";
            //
            // panelExistingUser
            //
            panelExistingUser.Controls.AddRange(new Control[] { label1, radioCreateDbUser, radioDBA, label2, textboxDbUsername, label3, textboxDbPassword, useIntegratedSecurity });
            panelExistingUser.Name = "panelExistingUser";
            panelExistingUser.TabIndex = 14;
            panelExistingUser.Visible = false;
            panelExistingUser.AutoSize = true;
            panel1.ResumeLayout();
            ResumeLayout();
        }

        protected void SomethingChanged(object sender, EventArgs e)
        {
            SyncControls();
        }

        public string HeaderText
        {
            get { return labelHeader.Text; }
            set
            {
                labelHeader.Text = value;
            }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return listExisting.Items; }
        }

        /// <summary>
        /// True only when the DBA option is picked; radioCreateDbUser starts checked, so the
        /// default is false.
        /// </summary>
        public bool UseExistingUser
        {
            get { return radioDBA.Checked; }
        }

        public string Username
        {
            get { return textboxDbUsername.Text; }
        }

        public string Password
        {
            get { return textboxDbPassword.Text; }
        }

        protected abstract void SyncControls();

        public abstract bool ValueIsNew { get; }

        public abstract string Value { get; set; }

        public abstract void SetUseExistingUser(bool useExistingUser, WebAppDbParameters webAppDbParameters);
    }
}
