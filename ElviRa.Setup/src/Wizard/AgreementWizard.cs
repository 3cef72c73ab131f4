/*
 * License page of the wizard, shown only for installs; it fills the agreement from an RTF resource
 * chosen by the context's product name and refuses to proceed until the terms are accepted.
 */
using System.Reflection;
using System.Resources;

namespace ElviRa.Setup.Wizard {
    public class AgreementWizard : BaseWizard {
        private readonly ISetupContext _ctx;
        public override bool PreActivate() {
            return _ctx.DoInstall;
        }

        public AgreementWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo) {
            _ctx = ctx;
        }

        protected override BaseForm CreateForm() {
            // The resource name embeds NewProduct between the fixed prefix and suffix, so each
            // product carries its own agreement text in the entry assembly.
            string id = "Setup." + _ctx.NewProduct + ".ElviRa Click-wrap SLA.rtf";
            var form = new AgreementForm(_forminfo) { AgreementRtf = ResourceLoader.LoadString(id, Assembly.GetEntryAssembly()) };
            return form;
        }

        public override bool Proceeding(out string message) {
            // Repeats the form's Next-button rule as a guard, giving the user a message if it is
            // reached unchecked.
            if (!Form.Agreed) {
                message = "Please agree to these terms before installing.";
                return false;
            }
            else {
                message = null;
                return true;
            }
        }

        protected AgreementForm Form {
            get { return (AgreementForm)_window; }
        }
    }
}
