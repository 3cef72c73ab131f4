/*
 * Wizard page offering three radio choices for a machine that already has an installation
 * (upgrade, uninstall or install another instance), exposing which one is checked for
 * ActionSelectWizard to read.
 */
using System.Windows.Forms;

namespace ElviRa.Setup.Wizard {
    public class ActionSelectForm : RadioButtonForm {
        private RadioButton radioUpgrade;
        private RadioButton radioUninstall;
        private RadioButton radioInstall;

        public ActionSelectForm(FormInfo info) : base(info) {
            HeaderText = "Agility is already installed on this machine. \r\nWhat action do you want to take?";
            radioUpgrade = AddRadioButton("radioUpgrade", "Upgrade");
            radioUninstall = AddRadioButton("radioUninstall", "Uninstall");
            radioInstall = AddRadioButton("radioInstall", "Install a New Instance");
            ControlNextButton();
        }

        public bool DoUninstall {
            get { return radioUninstall.Checked; }
        }

        public bool DoUpgrade {
            get { return radioUpgrade.Checked; }
        }

        public bool DoInstall {
            get { return radioInstall.Checked; }
        }
    }
}
