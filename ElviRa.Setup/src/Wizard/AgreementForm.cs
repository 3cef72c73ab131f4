/*
 * License agreement page: a bold heading, a read-only rich text box holding the agreement and an
 * acceptance check box are placed on the base form's panel. The Next button is enabled only while
 * the box is checked. The text can be set as RTF or loaded from a file.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard {
    public class AgreementForm : BaseForm {
        private static readonly string _defaultHeaderText = "Please read the following license agreement carefully.";
        private static readonly string _defaultAgreeText = "Yes, I accept the terms of the license agreement.";
        private Label _heading;

        private readonly RichTextBox _agreement;
        private readonly CheckBox _agree;

        public AgreementForm(FormInfo info) : base(info) {
            Name = "AgreementForm";

            _heading = new Label();
            _heading.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _heading.Location = new Point(0, 0);
            _heading.Size = new Size(376, 22);
            _heading.TabIndex = 1;
            _heading.Text = _defaultHeaderText;

            _agreement = new RichTextBox();
            _agreement.Location = new Point(0, 22);
            _agreement.Size = new Size(376, 115);
            _agreement.TabIndex = 2;
            _agreement.ReadOnly = true;

            _agree = new CheckBox();
            _agree.Location = new Point(20, 142);
            _agree.Size = new Size(336, 18);
            _agree.TabIndex = 3;
            // Every change of the check box re-evaluates the Next button.
            _agree.CheckedChanged += CheckChanged;
            _agree.Text = _defaultAgreeText;

            // Layout is suspended while the controls are added so the form and panel lay out once
            // on resume.
            SuspendLayout();

            panel1.SuspendLayout();
            panel1.Controls.Add(_heading);
            panel1.Controls.Add(_agreement);
            panel1.Controls.Add(_agree);
            panel1.ResumeLayout();

            ResumeLayout();

            // Runs once at construction so Next starts disabled, since the check box starts
            // unchecked.
            ControlNextButton();
        }

        protected override Control DefaultFocus {
            get { return _agree; }
        }

        public string AgreementRtf {
            get { return _agreement.Rtf; }
            set { _agreement.Rtf = value; }
        }

        public void LoadAgreement(string path) {
            _agreement.LoadFile(path);
        }

        public bool Agreed {
            get { return _agree.Checked; }
        }

        private void ControlNextButton() {
            buttonNext.Enabled = Agreed;
        }

        private void CheckChanged(object sender, System.EventArgs e) {
            ControlNextButton();
        }
    }
}
