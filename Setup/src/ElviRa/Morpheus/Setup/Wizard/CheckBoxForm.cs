/*
 * Builds a page with a header label, one checkbox and a help label stacked in the content panel,
 * and exposes their texts and the checkbox state as properties. The checkbox starts with a
 * database-deletion caption, which ExplanatoryText can replace.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class CheckBoxForm : BaseForm
	{
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.CheckBox checkbox;
		private System.Windows.Forms.Label labelHelp;

		public CheckBoxForm(FormInfo info)
			:base(info)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
      this.labelHeader = new System.Windows.Forms.Label();
      this.checkbox = new System.Windows.Forms.CheckBox();
      this.labelHelp = new System.Windows.Forms.Label();
			panel1.SuspendLayout();
      this.SuspendLayout();
			panel1.Controls.AddRange(new System.Windows.Forms.Control[]
				{labelHeader, checkbox, labelHelp});
			this.labelHeader.Font = this.StandardFont;
			this.labelHeader.Location = new System.Drawing.Point(0, 0);
			this.labelHeader.Name = "labelHeader";
      this.labelHeader.Size = new System.Drawing.Size(MaxControlWidth, 30);
			this.labelHeader.TabIndex = 1;

			this.checkbox.Location = new System.Drawing.Point(0, labelHeader.Size.Height+8);
			this.checkbox.Name = "checkbox";
      this.checkbox.Size = new System.Drawing.Size(MaxControlWidth, 40);
			this.checkbox.TabIndex = 2;
			this.checkbox.Text = "Delete the database and all data.";
	
			this.labelHelp.Font = this.StandardFont;
			this.labelHelp.Location = new System.Drawing.Point(0, checkbox.Location.Y + checkbox.Size.Height + EdgePadding);
			this.labelHelp.Name = "labelHeader";
      this.labelHelp.Size = new System.Drawing.Size(MaxControlWidth, panel1.Size.Height - labelHelp.Location.Y - EdgePadding);
			this.labelHelp.TabIndex = 1;
		  BackEnabled = true;
			this.Name = "CheckBoxForm";
			panel1.ResumeLayout(false);
      this.ResumeLayout(false);
		}

		/// <summary>
		/// Keyboard focus goes to the checkbox when the page activates.
		/// </summary>
		protected override Control DefaultFocus
		{
			get { return checkbox; }
		}

		public string HeaderText
		{
			get { return labelHeader.Text; }
			set { labelHeader.Text = value; }
		}

		public string ExplanatoryText
		{
			get { return checkbox.Text; }
			set { checkbox.Text = value; }
		}

		public string HelpText
		{
			get { return labelHelp.Text; }
			set { labelHelp.Text = value; }
		}

		public bool Value
		{
			get { return checkbox.Checked; }
			set { checkbox.Checked = value; }
		}
    
        /// <summary>
        /// Exposes the control itself, for callers that need more than Value.
        /// </summary>
        public System.Windows.Forms.CheckBox Checkbox
        {
            get
            {
                return this.checkbox;
            }
        }

        public bool NextButtonEnabled
        {
            get
            {
            return buttonNext.Enabled;
            }
            set
            {
            buttonNext.Enabled = value;
            }
        }
	}
}
