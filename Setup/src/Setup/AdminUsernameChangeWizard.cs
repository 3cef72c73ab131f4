/*
 * Wizard step for upgrades that already use integrated authentication without switching mode, and
 * it offers to replace the administrator domain account. It loads the current settings into the
 * form, validates the account only when a change is requested, and writes the choice back on
 * proceed.
 */
using ElviRa.Setup;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class AdminUsernameChangeWizard : BaseWizard {

		public AdminUsernameChangeWizard(FormInfo info) : base(info) { }

		protected AdminUsernameChangeForm Form {
			get { return (AdminUsernameChangeForm) _window; }
		}

		public override bool PreActivate() {
			return GlobalSetupBase.DoUpgrade
					&& EnterpriseSetupBase.IsIntegratedAuth
					&& !EnterpriseSetupBase.IsAuthModeSwitch;
		}

		protected override BaseForm CreateForm() {
			return new AdminUsernameChangeForm(_forminfo);
		}

		protected override void ActivateForm() {
			Form.Username = EnterpriseSetupBase.AdminUsername;
			Form.ChangeUsername = EnterpriseSetupBase.UpdateAdminUsername;
		}

		public override bool Proceeding(out string message) {
			if(Form.ChangeUsername) {
				if(Form.Username == null || Form.Username.Length == 0) {
					message = "Please enter a non-blank domain account.";
					return false;
				}
				if(!GlobalBase.CheckDomainUsername(Form.Username)) {
					message = "Please enter a valid domain account in \"<domain>\\<username>\" format.";
					return false;
				}
			}
			message = null;
			return true;
		}

		public override void Proceeded() {
			if(Form.ChangeUsername) {
				EnterpriseSetupBase.AdminUsername = Form.Username;
			}
			// The stored username is replaced only when a change is chosen. Otherwise the previous
			// value is kept and UpdateAdminUsername becomes false.
			EnterpriseSetupBase.UpdateAdminUsername = Form.ChangeUsername;
		}

	}
}
