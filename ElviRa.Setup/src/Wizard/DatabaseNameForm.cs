/*
 * Shows a setup wizard page where the user either types a new database name or picks one from a
 * list, and chooses whether setup creates the database user or the user enters one. The caller
 * fills Items, then sets Value, and may turn off database creation; after that it reads Value,
 * ValueIsNew, UseExistingUser, Username and Password. Every input change runs SyncControls, which
 * sets which controls are enabled and whether Next is enabled. The Value setter and the
 * CanCreateDatabase setter change the radio buttons, so they also trigger those updates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Wizard
{
    /// <summary>
    /// Wizard page for picking a new or existing database and how the database user is supplied.
    /// Next is enabled only when both a database name and acceptable credentials are present.
    /// </summary>
    internal class DatabaseNameForm : BaseForm
    {
        private Label labelHeader;
		private System.Windows.Forms.RadioButton radioDBA;
		private System.Windows.Forms.TextBox textboxDbUsername;
		private System.Windows.Forms.TextBox textboxDbPassword;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioCreateDbUser;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
        private RadioButton radioNew;
        private RadioButton radioExisting;
        private TextBox textboxNew;
        private ComboBox listExisting;
		
        public DatabaseNameForm(FormInfo forminfo) : base(forminfo)
        {
			InitializeComponent();
            // The handlers are attached only after the initial state is set, so the radioDBA
            // assignment below does not call SyncControls.
            SyncControls();
			// SyncControls has already run with radioCreateDbUser checked by default, so the
			// username and password boxes keep that earlier enabled state until the next change.
			radioDBA.Checked = GlobalSetupBase.IsUseExistingUser;
            InitializeEvents();
        }

        private void InitializeEvents()
		{
            // Both buttons in each radio pair are watched, because unchecking one raises its own
            // CheckedChanged event.
            radioNew.CheckedChanged += new EventHandler(SomethingChanged);
            radioExisting.CheckedChanged += new EventHandler(SomethingChanged);
        	radioDBA.CheckedChanged += new EventHandler(SomethingChanged);
			radioCreateDbUser.CheckedChanged += new EventHandler(SomethingChanged);
            textboxNew.TextChanged += new EventHandler(SomethingChanged);
            listExisting.SelectedIndexChanged += new EventHandler(SomethingChanged);
	        textboxDbUsername.TextChanged += new EventHandler(SomethingChanged);
            textboxDbPassword.TextChanged += new EventHandler(SomethingChanged);
        }

        /// <summary>
        /// Each control's position is based on the control above it plus a gap. With the heights
        /// set here, textboxNew sits at Y 28, radioExisting at 56, listExisting at 84, and panel2
        /// ends up 113 high. The two pairs of radio buttons sit in separate panels, so each pair
        /// switches on its own, and each pair allows only one choice.
        /// </summary>
        private void InitializeComponent()
		{
			this.labelHeader = new System.Windows.Forms.Label();
			this.radioDBA = new System.Windows.Forms.RadioButton();
			this.textboxDbUsername = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioCreateDbUser = new System.Windows.Forms.RadioButton();
			this.textboxDbPassword = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioNew = new System.Windows.Forms.RadioButton();
            this.radioExisting = new System.Windows.Forms.RadioButton();
            this.textboxNew = new System.Windows.Forms.TextBox();
            this.listExisting = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.helpImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpButton)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.labelHeader);
            this.panel1.Controls.Add(this.panel2);
            // 
            // labelHeader
            // 
            this.labelHeader.Font = StandardFont;
            this.labelHeader.Location = new System.Drawing.Point(0, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(MaxControlWidth, 30);
            this.labelHeader.TabIndex = 1;
            // 
            // radioNew
            // 
            this.radioNew.Location = new System.Drawing.Point(0, 0);
            this.radioNew.Name = "radioNew";
            this.radioNew.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.radioNew.TabIndex = 9;
            this.radioNew.TabStop = true;
            this.radioNew.Text = "Create a new database:";
            // 
            // textboxNew
            // 
            this.textboxNew.Location = new System.Drawing.Point(0, this.radioNew.Height + 8);
            this.textboxNew.Name = "textboxNew";
            this.textboxNew.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.textboxNew.TabIndex = 10;
            // 
            // radioExisting
            // 
            this.radioExisting.Location = new System.Drawing.Point(0, this.textboxNew.Location.Y + this.textboxNew.Height + 8);
            this.radioExisting.Name = "radioExisting";
            this.radioExisting.Size = new System.Drawing.Size(MaxControlWidth, 20);
            this.radioExisting.TabIndex = 11;
            this.radioExisting.TabStop = true;
            this.radioExisting.Text = "Attach to an existing database:";
            // 
            // listExisting
            // 
            this.listExisting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listExisting.Location = new System.Drawing.Point(0, this.radioExisting.Location.Y + this.radioExisting.Height + 8);
            this.listExisting.Name = "listExisting";
            this.listExisting.Size = new System.Drawing.Size(MaxControlWidth, 21);
            this.listExisting.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioNew);
            this.panel2.Controls.Add(this.radioExisting);
            this.panel2.Controls.Add(this.textboxNew);
            this.panel2.Controls.Add(this.listExisting);
            this.panel2.Location = new System.Drawing.Point(0, this.labelHeader.Height - 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(MaxControlWidth, 
                this.listExisting.Location.Y + this.listExisting.Size.Height + 8);
            this.panel2.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = StandardFont;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(this.panel2.Size.Width - 8, 30);
            this.label1.TabIndex = 7;
            this.label1.Text = "Specify the Database User";
            // 
            // radioCreateDbUser
            // 
            this.radioCreateDbUser.Checked = true;
            this.radioCreateDbUser.Location = new System.Drawing.Point(0, this.label1.Size.Height + 0);
            this.radioCreateDbUser.Name = "radioCreateDbUser";
            this.radioCreateDbUser.Size = new System.Drawing.Size(this.panel2.Size.Width - 8, 20);
            this.radioCreateDbUser.TabIndex = 5;
            this.radioCreateDbUser.TabStop = true;
            this.radioCreateDbUser.Text = "Setup will create a database user for this connection";
            // 
            // radioDBA
            // 
            this.radioDBA.Location = new System.Drawing.Point(0, 
                this.radioCreateDbUser.Location.Y + this.radioCreateDbUser.Size.Height + 8);
            this.radioDBA.Name = "radioDBA";
            this.radioDBA.Size = new System.Drawing.Size(this.panel2.Size.Width - 8, 20);
            this.radioDBA.TabIndex = 6;
            this.radioDBA.TabStop = true;
            this.radioDBA.Text = "My DBA provided me a user for this connection";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, this.radioDBA.Location.Y + this.radioDBA.Size.Height + 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Username:";
            // 
            // textboxDbUsername
            // 
            this.textboxDbUsername.Location = new System.Drawing.Point(this.label2.Size.Width, this.label2.Location.Y);
            this.textboxDbUsername.Name = "textboxDbUsername";
            this.textboxDbUsername.Size = new System.Drawing.Size(this.panel2.Size.Width - this.textboxDbUsername.Location.X, 20);
            this.textboxDbUsername.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, this.textboxDbUsername.Location.Y + 
                this.textboxDbUsername.Size.Height + 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(this.label2.Size.Width, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Password:";
            // 
            // textboxDbPassword
            // 
            this.textboxDbPassword.Location = new System.Drawing.Point(this.label3.Size.Width, this.label3.Location.Y);
            this.textboxDbPassword.Name = "textboxDbPassword";
            this.textboxDbPassword.Size = new System.Drawing.Size(this.panel2.Size.Width - this.textboxDbPassword.Location.X, 20);
            this.textboxDbPassword.TabIndex = 8;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.radioCreateDbUser);
            this.panel3.Controls.Add(this.textboxDbUsername);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.radioDBA);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.textboxDbPassword);
            this.panel3.Location = new System.Drawing.Point(0, this.panel2.Height + 20);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(MaxControlWidth, 148);
            this.panel3.TabIndex = 14;
            // 
            // DatabaseNameForm
            // 
            this.BackEnabled = true;
            this.Name = "DatabaseNameForm";
            this.panel1.ResumeLayout(false);
            this.labelHeader.SendToBack();
            ((System.ComponentModel.ISupportInitialize)(this.helpImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpButton)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
		}

        /// <summary>
        /// Every input on the page routes here, so the enabled states are recomputed after each
        /// edit.
        /// </summary>
        private void SomethingChanged(object sender, EventArgs e)
	    {
	        SyncControls();
	    }
	    
        /// <summary>
        /// Creating a user always satisfies the credentials rule, but a DBA-provided user needs
        /// both username and password to be non-empty. A new name of only spaces still enables Next
        /// here, while Value trims it to null.
        /// </summary>
        private void SyncControls()
	    {
            textboxNew.Enabled = radioNew.Checked;
            listExisting.Enabled = radioExisting.Checked;

            // IsNullOrEmpty treats a value of only spaces as present, so a blank-looking username
            // or password still passes.
            bool hasusernamepassword = !string.IsNullOrEmpty(textboxDbUsername.Text) && !string.IsNullOrEmpty(textboxDbPassword.Text);
            bool credentialsOkay = radioCreateDbUser.Checked || (radioDBA.Checked && hasusernamepassword);
	        // The new name is checked without trimming, unlike the Value getter.
	        bool newhasname = radioNew.Checked && textboxNew.Text.Length > 0;
            // SelectedIndex is -1 when nothing is chosen, including right after the Value setter
            // finds no match.
            bool existinghasname = radioExisting.Checked && listExisting.SelectedIndex > -1;
            bool hasname = newhasname || existinghasname;
            buttonNext.Enabled = hasname && credentialsOkay;

	        // The credential boxes stay enabled only while the DBA option is chosen. Text typed
	        // into them stays there even when they are disabled.
	        textboxDbUsername.Enabled = textboxDbPassword.Enabled = radioDBA.Checked;
	    }

		protected override Control DefaultFocus
		{
			// Focus goes to the New option only when a database can be created and New is already
			// selected.
			get { return this.CanCreateDatabase && this.ValueIsNew ? this.radioNew : this.radioExisting; }
		}

		#region Public interface

		public string HeaderText
		{
			get { return labelHeader.Text; }
			set { labelHeader.Text = value; }
		}

        /// <summary>
        /// Fill these before setting Value, because the Value setter matches against this list.
        /// </summary>
        public ComboBox.ObjectCollection Items
        {
            get { return listExisting.Items; }
        }

        /// <summary>
        /// Callers use this to decide whether Value names a database to create or one to attach to.
        /// </summary>
        public bool ValueIsNew
        {
            get { return radioNew.Checked; }
        }

        /// <summary>
        /// A new name is trimmed, and an empty result becomes null. For an existing database, this
        /// is null when nothing is selected.
        /// </summary>
        public string Value
		{
            get
            {
                if (ValueIsNew)
                {
                    string s = textboxNew.Text.Trim();
                    return s.Length > 0 ? s : null;
                }
                // The cast assumes every item in the list is a string. Any other item type throws
                // here.
                return (string)listExisting.SelectedItem;
            }
			// A trimmed name that is found in the list selects Existing and clears the new-name
			// box. Any other name, including null or blank, selects New with that text.
			set 
			{
                int index = -1;
                // A null value becomes an empty string, so the code below never sees null.
                value = (value == null ? "" : value.Trim());
                if (value.Length > 0)
                    index = listExisting.Items.IndexOf(value);

                // If change handlers are attached, this line and the radio change below each run
                // SyncControls.
                listExisting.SelectedIndex = index;
                if (index >= 0)
                {
                    textboxNew.Text = string.Empty;
                    radioExisting.Checked = true;
                }
                else
                {
                    textboxNew.Text = value;
                    radioNew.Checked = true;
                }
		    }
		}

        public bool CanCreateDatabase
        {
            // DefaultFocus reads this to decide whether radioNew can receive focus.
            get { return radioNew.Enabled; }
            // Turning creation off forces Existing, so New can never stay checked while it is
            // disabled.
            set
            {
                radioNew.Enabled = value;
                if (value == false)
                    radioExisting.Checked = true;

                SyncControls();
            }
        }

        public bool UseExistingUser
        {
            get { return radioDBA.Checked; }
        }

        public string Username
        {
            // This returns the raw text even when radioDBA is not checked, so callers should check
            // UseExistingUser first.
            get { return textboxDbUsername.Text; }
        }

        public string Password
        {
            get { return textboxDbPassword.Text; }
        }
		#endregion
    }
}
