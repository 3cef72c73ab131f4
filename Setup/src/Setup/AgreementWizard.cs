/*
 * Shows the agreement page only on a fresh install and gives the form a link built from the new
 * product name. Proceeding refuses to continue until the agreement box is checked.
 */
using ElviRa.Setup;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class AgreementWizard : BaseWizard {
	    private readonly ISetupContext _ctx;
		public AgreementWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo) {
		    _ctx = ctx;
		}
		protected override BaseForm CreateForm() {
			// The product name is inserted just before "LicenseAgreement" in the link.
			var href = string.Format("https://go.product.example/{0}LicenseAgreement", _ctx.NewProduct);
			return new AgreementForm(_forminfo) {AgreementHref = href};
		}
		public override bool Proceeding(out string message) {
			if(!Form.Agreed) {
				message = "Please agree to these terms before installing.";
				return false;
			}
			message = null;
			return true;
		}
		protected AgreementForm Form {
			get { return (AgreementForm) _window; }
		}
		public override bool PreActivate() {
			return _ctx.DoInstall;
		}
	}
}
