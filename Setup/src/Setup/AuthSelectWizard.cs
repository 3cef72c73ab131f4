/*
 * Lets the user pick the authentication mode, keyed "JALVERIA" or "IIS", when not uninstalling and
 * when integrated auth is permitted. The selection is loaded from EnterpriseSetupBase.AuthKey and
 * written back to it.
 */
using System.Windows.Forms;
using ElviRa.Setup;
using ElviRa.Setup.Wizard;
using ElviRa.Utility;
namespace Setup {
	public class AuthSelectWizard : BaseWizard {
		public AuthSelectWizard(FormInfo info) : base(info) { }
		protected RadioButtonForm Form {
			get { return (RadioButtonForm) _window; }
		}
		public override bool PreActivate() {
			return !GlobalSetupBase.DoUninstall
					&& EnterpriseSetupBase.IsIntegratedAuthPermitted;
		}
		protected override BaseForm CreateForm() {
			RadioButtonForm result = new RadioButtonForm(_forminfo) {
						HeaderText = "Which authentication mode would you like to use?",
						HelpImageResourceName = "server-only"
				};
			result.AddRadioButton("JALVERIA", "Agility");
			RadioButton iis = result.AddRadioButton("IIS", "Windows Integrated");
			if(!EnterpriseSetupBase.CanInstallIntegratedAuth) {
				// The newline puts the requirement on a second line, and the button is disabled.
				iis.Text += "\n(Requires Windows Authentication component of IIS 7)";
				iis.Enabled = false;
			}
			return result;
		}
		protected override void ActivateForm() {
			Form.SelectedKey = EnterpriseSetupBase.AuthKey;
		}
		public override bool Proceeding(out string message) {
			message = null;
			// Checked again because ActivateForm can preselect "IIS" from the stored AuthKey even
			// while its button is disabled.
			if("IIS" == Form.SelectedKey && !EnterpriseSetupBase.CanInstallIntegratedAuth) {
				message = "Please install Windows Authentication component of IIS 7 to enable Windows Integrated authentication mode.";
				return false;
			}
			return true;
		}
		public override void Proceeded() {
			EnterpriseSetupBase.AuthKey = Form.SelectedKey;
		}
	}
}
