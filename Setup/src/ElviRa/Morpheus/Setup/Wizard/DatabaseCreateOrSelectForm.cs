/*
 * Lets the user either type a name for a new database or pick one from the inherited listExisting,
 * above the inherited panel for database-user credentials. Changes to the radios, text box and
 * list are routed to the inherited SomethingChanged handler. SyncControls enables the matching
 * inputs and allows Next only when both a name and usable credentials are present. The Value
 * setter selects a matching list entry or falls back to the new-name box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    class DatabaseCreateOrSelectForm : DatabaseNameForm
    {
        private RadioButton radioNew;
        private RadioButton radioExisting;
        private TextBox textboxNew;
        private Panel panel2;

        public DatabaseCreateOrSelectForm(FormInfo forminfo)
            : base(forminfo)
        {
            InitializeComponent();
            InitializeEvents();

            // Runs once at construction so the enabled states are correct before any event fires.
            SyncControls();
        }

        private void InitializeEvents()
        {
            radioNew.CheckedChanged += SomethingChanged;
            radioExisting.CheckedChanged += SomethingChanged;
            textboxNew.TextChanged += SomethingChanged;
            listExisting.SelectedIndexChanged += SomethingChanged;
        }

        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioNew = new System.Windows.Forms.RadioButton();
            this.radioExisting = new System.Windows.Forms.RadioButton();
            this.textboxNew = new System.Windows.Forms.TextBox();
            this.listExisting.Items.Clear();
            this.SuspendLayout();
            this.panel1.SuspendLayout();
            // 
            // radioNew
            // 
            this.radioNew.Name = "radioNew";
            this.radioNew.Location = new System.Drawing.Point(0, 0);
            this.radioNew.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.radioNew.TabIndex = 2;
            this.radioNew.TabStop = true;
            this.radioNew.Text = "Create a new database:";
            // 
            // textboxNew
            // 
            this.textboxNew.Name = "textboxNew";
            this.textboxNew.Location = new System.Drawing.Point(0, this.radioNew.Location.Y + this.radioNew.Size.Height);
            this.textboxNew.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.textboxNew.TabIndex = 3;
            this.textboxNew.TabStop = true;
            // 
            // radioExisting
            // 
            this.radioExisting.Name = "radioExisting";
            this.radioExisting.Location = new System.Drawing.Point(0, this.textboxNew.Location.Y + this.textboxNew.Size.Height + EdgePadding);
            this.radioExisting.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.radioExisting.TabIndex = 4;
            this.radioExisting.TabStop = true;
            this.radioExisting.Text = "Attach to an existing database:";
            // 
            // listExisting
            // 
            this.listExisting.Name = "listExisting";
            this.listExisting.Location = new System.Drawing.Point(0, this.radioExisting.Location.Y + this.radioExisting.Size.Height);
            this.listExisting.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.listExisting.TabIndex = 5;
            this.listExisting.TabStop = true;
            this.listExisting.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // panel2
            // 
            this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.radioNew,
            this.radioExisting,
            this.textboxNew,
            this.listExisting});
            this.panel2.Location = new System.Drawing.Point(0, labelHeader.Height);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(MaxControlWidth, this.listExisting.Location.Y + this.listExisting.Size.Height + EdgePadding);
            this.panel2.TabIndex = 13;
            // 
            // panelExistingUser
            //
            this.panelExistingUser.Location = new System.Drawing.Point(0, panel2.Height + panel2.Location.Y);
            this.panelExistingUser.Size = new System.Drawing.Size(MaxControlWidth, 148);
            this.panelExistingUser.Visible = true;
            // 
            // DatabaseCreateOrSelectForm
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.panel2,
                this.panelExistingUser});                
            this.panel1.ResumeLayout();
            this.ResumeLayout();
        }

        protected sealed override void SyncControls()
        {
            textboxNew.Enabled = radioNew.Checked;
            listExisting.Enabled = radioExisting.Checked;

            bool usernameEntered = useIntegratedSecurity.Checked || (!string.IsNullOrEmpty(textboxDbUsername.Text) && !string.IsNullOrEmpty(textboxDbPassword.Text));
            // Creating a new database user needs no typed credentials. A DBA login needs
            // integrated security or both a username and a password, so a username with an empty
            // password keeps Next disabled.
            bool credsValid = radioCreateDbUser.Checked || (radioDBA.Checked && (usernameEntered || useIntegratedSecurity.Checked));

            bool newNameValid = radioNew.Checked && textboxNew.Text.Length > 0;
            bool existingNameValid = radioExisting.Checked && listExisting.SelectedIndex > -1;

            bool nameEntered = newNameValid || existingNameValid;
            useIntegratedSecurity.Enabled = radioDBA.Checked;

            // Choosing integrated security wipes any typed credentials on every sync.
            if (useIntegratedSecurity.Checked)
            {
                textboxDbUsername.Clear();
                textboxDbPassword.Clear();
            }

            textboxDbUsername.Enabled = textboxDbPassword.Enabled =
                radioDBA.Checked && !useIntegratedSecurity.Checked;

            buttonNext.Enabled = nameEntered && credsValid;
        }

        protected override Control DefaultFocus
        {
            get
            {
                if (ValueIsNew)
                {
                    return radioNew;
                }
                else
                {
                    return radioExisting;
                }
            }
        }

        public override bool ValueIsNew
        {
            get { return radioNew.Checked; }
        }

        public override string Value
        {
            get
            {
                // A new name is trimmed, and blank input yields null rather than an empty string.
                if (ValueIsNew)
                {
                    string name = textboxNew.Text.Trim();
                    return name.Length == 0 ? null : name;
                }
                return listExisting.SelectedItem.ToString();
            }
            set
            {
                int index = -1;

                // The trimmed text is cast to CaseInsensitiveString before IndexOf, so the lookup
                // uses that type's comparison; null or empty input keeps index -1. Example: "
                // Sales " is looked up as "Sales", and if it is absent the untrimmed value goes
                // into the new-name box.
                if (!string.IsNullOrEmpty(value))
                {
                    var s = (CaseInsensitiveString)(value.Trim());
                    index = listExisting.Items.IndexOf(s);
                }

                listExisting.SelectedIndex = index;

                if (index >= 0)
                {
                    textboxNew.Text = String.Empty;
                    radioExisting.Checked = true;
                }
                else
                {
                    textboxNew.Text = value;
                    radioNew.Checked = true;
                }
            }
        }

        public override void SetUseExistingUser(bool useExistingUser, WebAppDbParameters webAppDbParameters)
        {
            // Each authentication radio is enabled only when it matches the caller's choice.
            // Integrated security is ticked when no web-app user is stored, and stored credentials
            // are copied in only for the existing-user case.
            radioDBA.Enabled = radioDBA.Checked = useExistingUser;
            radioCreateDbUser.Enabled = radioCreateDbUser.Checked = !useExistingUser;

            useIntegratedSecurity.Checked = ElviRa.Morpheus.Utility.StringExtensions.IsNullOrEmpty(webAppDbParameters.WebAppDbUser);

            if (useExistingUser)
            {
                textboxDbUsername.Text = webAppDbParameters.WebAppDbUser;
                textboxDbPassword.Text = webAppDbParameters.WebAppDbPassword;
            }
        }
    }
}
