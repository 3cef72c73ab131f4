/*
 * Wizard page with a header label above a single top-aligned check box. It is built after
 * base(info), so MaxControlWidth and the panel size are already set. Value exposes the checked
 * state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard
{
	public class CheckBoxForm : BaseForm
	{
		private Label labelHeader;
		private CheckBox checkbox;

		public CheckBoxForm(FormInfo info)
			: base(info)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			labelHeader = new Label
            {
                Name = "labelHeader",
                Font = StandardFont,
                Size = new Size(MaxControlWidth, HeaderLabelHeight),
                TabIndex = 1,
            };
			
			checkbox = new CheckBox
			{
				Name = "checkbox",
				Location = new Point(10, labelHeader.Size.Height),
				Size = new Size(MaxControlWidth-2, this.panel1.Size.Height - labelHeader.Size.Height),
				TabStop = true,
				TabIndex = 2,
				CheckAlign = ContentAlignment.TopLeft,
				TextAlign = ContentAlignment.TopLeft,
			};

			this.SuspendLayout();
			panel1.SuspendLayout();

			panel1.Controls.AddRange(new Control[] {labelHeader, checkbox});
			Name = "CheckBoxForm";

			panel1.ResumeLayout(false);
			ResumeLayout(false);
		}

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

		public bool Value
		{
			get { return checkbox.Checked; }
			set { checkbox.Checked = value; }
		}
	}
}
