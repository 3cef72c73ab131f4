/*
 * Builds the page shown when the application is already installed. It offers upgrade, uninstall or
 * a new install as radio buttons added through the inherited AddRadioButton. ActionSelectWizard
 * reads and sets the three Do properties to move the chosen action between the form and its
 * context.
 */
using System;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class ActionSelectForm : RadioButtonForm
    {
        private RadioButton radioUpgrade;
        private RadioButton radioUninstall;
        private RadioButton radioInstall;

        public ActionSelectForm(FormInfo info) : base(info)
        {
            HeaderText = String.Format("{0} is already installed on this machine. What action do you want to take?", Constants.AppCompleteName);

            radioUpgrade = AddRadioButton("radioUpgrade", "Upgrade");
            radioUninstall = AddRadioButton("radioUninstall", "Uninstall");
            radioInstall = AddRadioButton("radioInstall", "Install a New Instance");

            ControlNextButton();
        }

        /// <summary>
        /// Each property mirrors one button's Checked state, and setting one to true is how the
        /// wizard preselects the current action.
        /// </summary>
        public bool DoUninstall
        {
            get { return radioUninstall.Checked; }
            set { radioUninstall.Checked = value; }
        }

        public bool DoUpgrade
        {
            get { return radioUpgrade.Checked; }
            set { radioUpgrade.Checked = value; }
        }

        public bool DoInstall
        {
            get { return radioInstall.Checked; }
            set { radioInstall.Checked = value; }
        }
    }
}
