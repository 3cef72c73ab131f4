/*
 * License agreement page made of a heading, a check box, and a link label whose word "agreement"
 * opens AgreementHref. Next is enabled only while the box is checked, and the check box takes the
 * default focus.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElviRa.Setup.Wizard;
using ElviRa.Utility.Extensions;
namespace Setup {
    public class AgreementForm : BaseForm {
        private static readonly string _defaultHeaderText = "Agreement Confirmation";
        private static readonly string _linkText = "agreement";
        private static readonly string _defaultAgreeText = "Yes, I accept the terms of the " + _linkText + ".";
        private readonly Label _heading;
        private readonly LinkLabel _agreement;
        private readonly CheckBox _agree;
        public AgreementForm(FormInfo info) : base(info) {
            Name = "AgreementForm";
            _heading = new Label {Font = StandardFont, Location = new Point(0, 0), Size = new Size(MaxControlWidth, 30), TabIndex = 1, Text = _defaultHeaderText};
            // Placed just below the 30-pixel heading.
            _agree = new CheckBox {Location = new Point(10, _heading.Size.Height), Size = new Size(18, 18), TabIndex = 2};
            _agree.CheckedChanged += CheckChanged;
            // An x of 28 puts the label right after the check box (10 + 18) on the same row.
            _agreement = new LinkLabel {Location = new Point(28, _agree.Location.Y), Size = new Size(300, 18), TabIndex = 3, FlatStyle = FlatStyle.Flat, LinkBehavior = LinkBehavior.AlwaysUnderline, LinkVisited = false, Text = _defaultAgreeText};
            // Only the word "agreement" is a link, with the range starting where IndexOfOrdinal
            // finds it in the sentence and running for its 9 characters.
            _agreement.Links.Add(_defaultAgreeText.IndexOfOrdinal(_linkText), _linkText.Length);
            _agreement.LinkClicked += AgreementLinkClicked;
            SuspendLayout();
            panel1.SuspendLayout();
            panel1.Controls.Add(_heading);
            panel1.Controls.Add(_agree);
            panel1.Controls.Add(_agreement);
            panel1.ResumeLayout();
            ResumeLayout();
            // Starts disabled because the box begins unchecked.
            ControlNextButton();
        }
        private void AgreementLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            var origDir = Directory.GetCurrentDirectory();
            // The launched program inherits the current directory, so it is switched to the temp
            // folder for the call. The finally block restores it even if Process.Start throws.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try {
                // The using block releases the returned Process at once, and a null result is
                // permitted by using.
                using(Process.Start(AgreementHref)) { }
            } finally {
                Directory.SetCurrentDirectory(origDir);
            }
        }
        protected override Control DefaultFocus {
            get { return _agree; }
        }
        /// <summary>
        /// Set by AgreementWizard when it creates the form, then passed to Process.Start.
        /// </summary>
        public string AgreementHref { get; set; }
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
