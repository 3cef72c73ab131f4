/*
 * Provides a wizard page where the user types, or browses for, the installation directory, and the
 * wizard step that shows this page only for installs. On proceeding, the step writes the trimmed
 * path back to the shared InstallLocationContext. The page keeps Next disabled while the trimmed
 * text is empty. It also remembers the first path assigned, so the wizard can tell whether the
 * user changed it.
 */
using System;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Actions;

namespace ElviRa.Morpheus.Setup.Wizard
{
    /// <summary>
    /// Gathers instance directory from the user.
    /// </summary>
    public class InstallationLocationForm : TextEntryForm
    {
        FolderBrowserDialog folderBrowser;
        Button buttonSelectFolder;

        public InstallationLocationForm(FormInfo info) : base(info)
        {
            InitializeComponent();
            ControlNextButton();
        }

        /// <summary>
        /// The Browse button is right-aligned to MaxControlWidth and placed 8 pixels below
        /// textBox1.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSelectFolder = new System.Windows.Forms.Button();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(this.buttonSelectFolder);
            // 
            // buttonSelectFolder
            //
            this.buttonSelectFolder.Size = new System.Drawing.Size(75, 25);
            this.buttonSelectFolder.Location = new System.Drawing.Point((MaxControlWidth - this.buttonSelectFolder.Size.Width),
                (this.textBox1.Location.Y + this.textBox1.Size.Height + 8));
            this.buttonSelectFolder.Name = "buttonSelectFolder";
            this.buttonSelectFolder.TabIndex = 5;
            this.buttonSelectFolder.Click += new System.EventHandler(this.buttonSelectFolder_Click);
            this.buttonSelectFolder.Text = "Browse";
            panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            if (this.folderBrowser.ShowDialog() == DialogResult.OK)
            {
                string value = this.folderBrowser.SelectedPath;
                // An empty selection keeps the current text.
                textBox1.Text = !string.IsNullOrEmpty(value) ? value : textBox1.Text;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            ControlNextButton();
        }

        /// <summary>
        /// UserText is null for empty or whitespace-only text, so Next stays disabled in that case.
        /// </summary>
        void ControlNextButton() { buttonNext.Enabled = UserText != null; }


        protected override System.Windows.Forms.Control DefaultFocus
        {
            get { return textBox1; }
        }

        public string HeaderText { get { return label1.Text; } set { label1.Text = value; } }

        string _initialPath;
        public string InitialPath { get { return _initialPath; } }

        /// <summary> Installation directory specified by user </summary> 
        public string UserText
        {
            get { string s = textBox1.Text.Trim(); return (s.Length == 0) ? null : s; }
            // The first non-null value assigned is kept as InitialPath; null is shown as an empty
            // box, and text is trimmed before display.
            set
            {
                if (_initialPath == null)
                    _initialPath = value;
                if (value == null)
                    value = String.Empty;
                textBox1.Text = value.Trim();
            }
        }
    }

    /// <summary>
    /// InstallLocationWizard uses this context to control what presentation should be.
    /// </summary>
    public class InstallLocationWizard : BaseWizard
    {
        readonly InstallLocationContext _ctx;

        public InstallLocationWizard(FormInfo forminfo, InstallLocationContext context)
            : base(forminfo)
        {
            _ctx = context;
        }

        protected override BaseForm CreateForm()
        {
            return new InstallationLocationForm(_forminfo)
            {
                HeaderText = "Installation Directory",
                HelpImageResourceName = "etl-only",
                UserText = _ctx.InstanceDir
            };
        }

        private InstallationLocationForm Form { get { return (InstallationLocationForm)_window; } }

        /// <summary>
        /// The page is skipped for every action except Install.
        /// </summary>
        public override bool PreActivate() { return _ctx.Action == SetupAction.Install; }

        public override void Proceeded()
        {
            _ctx.InstanceDir = Form.UserText;
            // For example, InitialPath "C:\App" with the user entering "D:\App" marks the
            // directory as user-defined, while leaving it as "C:\App" does not.
            _ctx.InstanceDirUserDefined = Form.UserText != Form.InitialPath;
            base.Proceeded();
        }
    }
}
