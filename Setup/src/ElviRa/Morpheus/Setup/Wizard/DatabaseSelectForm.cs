/*
 * Select-only variant of the database name page: the user picks an existing database from a
 * drop-down list and states which database user to connect with. The label and drop-down sit in a
 * nested panel under the header, with the user panel shown below it. SyncControls runs from the
 * constructor and on every control change. It enables Next only when a database is selected and
 * the user choice is complete, and it enables the credential boxes only for a DBA-provided user
 * without integrated security. Value maps between a name and the selected list entry, and
 * ValueIsNew is always false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    [SuppressMessage("ReSharper", "ParameterOnlyUsedForPreconditionCheck.Global")]
    [SuppressMessage("ReSharper", "RedundantStringFormatCall")]
    internal class DatabaseSelectForm : DatabaseNameForm
    {
        private Label radioExisting;
        private Panel panel2;

        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        public DatabaseSelectForm(FormInfo forminfo)
            : base(forminfo)
        {
            InitializeComponent();
            // Runs once so that Next and the credential fields start in a consistent state before
            // any change event fires.
            SyncControls();
        }

        private void InitializeComponent()
        {
            radioExisting = new Label();
            listExisting.Items.Clear();
            panel2 = new Panel();
            SuspendLayout();
            panel1.SuspendLayout();

            // 
            // radioExisting
            // 
            radioExisting.Name = "radioExisting";
            radioExisting.Location = new System.Drawing.Point(0, 0);
            radioExisting.Size = new System.Drawing.Size(MaxControlWidth, 20);
            radioExisting.TabIndex = 3;
            radioExisting.TabStop = true;
            radioExisting.Text = "Attach to an existing database:";
            // 
            // listExisting
            // 
            listExisting.Name = "listExisting";
            listExisting.Location = new System.Drawing.Point(0, radioExisting.Location.Y + radioExisting.Size.Height);
            listExisting.Size = new System.Drawing.Size(MaxControlWidth, 20);
            listExisting.TabIndex = 4;
            listExisting.TabStop = true;
            listExisting.DropDownStyle = ComboBoxStyle.DropDownList;
            listExisting.SelectedIndexChanged += SomethingChanged;
            // 
            // panel2
            // 
            panel2.Controls.AddRange(new Control[] { radioExisting, listExisting });
            panel2.Location = new System.Drawing.Point(0, labelHeader.Height);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(MaxControlWidth, listExisting.Location.Y + listExisting.Size.Height + 8);
            panel2.TabIndex = 13;
            //
            //panelExistingUser
            //
            panelExistingUser.Location = new System.Drawing.Point(0, panel2.Height + panel2.Location.Y);
            panelExistingUser.Size = new System.Drawing.Size(MaxControlWidth, 148);
            panelExistingUser.Visible = true;
            // 
            // panel1
            // 
            panel1.Controls.AddRange(new Control[] { panel2, panelExistingUser });

            panel1.ResumeLayout();
            ResumeLayout();
        }

        protected override sealed void SyncControls()
        {
            var listchosen = buttonNext.Enabled = listExisting.SelectedIndex > -1;
            var userchosen = useIntegratedSecurity.Checked || (!string.IsNullOrEmpty(textboxDbUsername.Text) && !string.IsNullOrEmpty(textboxDbPassword.Text));
            // Next needs a selection and either the setup-created user, or a DBA user with
            // integrated security or with both a non-empty name and password; a DBA user with a
            // name but an empty password keeps Next disabled.
            var userOk = radioCreateDbUser.Checked || (radioDBA.Checked && (userchosen || useIntegratedSecurity.Checked));
            buttonNext.Enabled = listchosen && userOk;
            useIntegratedSecurity.Enabled = radioDBA.Checked;
            // Clearing fires TextChanged and so re-enters SyncControls; the nested call finds the
            // boxes already empty.
            if (useIntegratedSecurity.Checked)
            {
                textboxDbUsername.Clear();
                textboxDbPassword.Clear();
            }
            textboxDbUsername.Enabled = textboxDbPassword.Enabled = radioDBA.Checked && !useIntegratedSecurity.Checked;
        }

        protected override Control DefaultFocus
        {
            get { return radioExisting; }
        }

        public override bool ValueIsNew
        {
            get { return false; }
        }

        public override string Value
        {
            get { return listExisting.SelectedItem.ToString(); }
            set
            {
                int indexWithMatch;
                if (!string.IsNullOrEmpty(value))
                {
                    // The trimmed name is wrapped to match list entries of that type; no match
                    // yields -1 and clears the selection, as does a null or empty value.
                    var selectedDbName = (CaseInsensitiveString)value.Trim();
                    indexWithMatch = listExisting.Items.IndexOf(selectedDbName);
                }
                else
                {
                    indexWithMatch = -1;
                }
                listExisting.SelectedIndex = indexWithMatch;
            }
        }

        /// <summary>
        /// Sets the radio choice and both credential boxes; the Checked change and each TextChanged
        /// route to SyncControls.
        /// </summary>
        public override void SetUseExistingUser(bool useExistingUser, WebAppDbParameters webAppDbParameters)
        {
            radioDBA.Checked = useExistingUser;
            textboxDbUsername.Text = webAppDbParameters.WebAppDbUser;
            textboxDbPassword.Text = webAppDbParameters.WebAppDbPassword;
        }
    }
}
