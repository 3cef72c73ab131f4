/*
 * Asks for the administrator domain account when switching into integrated authentication, the
 * case that AdminUsernameChangeWizard skips. The entry must be non-empty and pass
 * GlobalBase.CheckDomainUsername. On proceed it is stored, and UpdateAdminUsername is always set
 * to true.
 */
using ElviRa.Setup;
using ElviRa.Setup.Install;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class AdminUsernameWizard : BaseWizard {

		public AdminUsernameWizard(FormInfo info) : base(info) { }

		protected TextEntryForm Form {
			get { return (TextEntryForm) _window; }
		}

		public override bool PreActivate() {
			// Shown only when not uninstalling, when integrated auth is selected and when the auth
			// mode is changing.
			return !GlobalSetupBase.DoUninstall
					&& EnterpriseSetupBase.IsIntegratedAuth
					&& EnterpriseSetupBase.IsAuthModeSwitch;
		}

		protected override BaseForm CreateForm() {
			return
					new TextEntryForm(_forminfo) {
							HeaderText =
									"What domain account would you like to assign as the Agility Administrator?"
					};
		}

		protected override void ActivateForm() {
			Form.UserText = EnterpriseSetupBase.AdminUsername;
		}

		public override bool Proceeding(out string message) {
			if(Form.UserText == null || Form.UserText.Length == 0) {
				message = "Please enter a non-blank domain account.";
				return false;
			}
			if(!GlobalBase.CheckDomainUsername(Form.UserText)) {
				message = "Please enter a valid domain account in \"<domain>\\<username>\" format.";
				return false;
			}
			message = null;
			return true;
		}

		public override void Proceeded() {
			EnterpriseSetupBase.AdminUsername = Form.UserText;
			EnterpriseSetupBase.UpdateAdminUsername = true;
		}

	}
}
