/*
 * Decides whether the action-choice page is shown and carries its choice into the shared setup
 * context. PreActivate either shows the page or, when only one path is possible, sets the context
 * flags itself and skips it. Proceeding blocks moving on until an option is checked, and Proceeded
 * then copies the choice.
 */
using System;

namespace ElviRa.Setup.Wizard {
    public class ActionSelectWizard : BaseWizard {
        private readonly ISetupContext _ctx;

        public ActionSelectWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo) {
            _ctx = ctx;
        }

        protected ActionSelectForm Form {
            get { return (ActionSelectForm)_window; }
        }

        protected override BaseForm CreateForm() {
            return new ActionSelectForm(_forminfo);
        }

        public override bool PreActivate() {
            // The page appears only when something is installed and a new install is also
            // possible.
            if (_ctx.InstalledInstanceCount > 0 && _ctx.IsInstallCapable)
                return true;

            // Installed but unable to install leaves uninstall as the only choice; nothing
            // installed but able to install means a fresh install with both flags false; neither
            // case can proceed, so setup stops.
            if (_ctx.InstalledInstanceCount > 0 && !_ctx.IsInstallCapable) {
                _ctx.DoUninstall = true;
                _ctx.DoUpgrade = false;
            }
            else if (_ctx.InstalledInstanceCount == 0 && _ctx.IsInstallCapable) {
                _ctx.DoUninstall = false;
                _ctx.DoUpgrade = false;
            } else {
                throw new ApplicationException("Setup cannot run from here.");
            }

            return false;
        }

        public override bool Proceeding(out string message) {
            if (Form.DoUninstall || Form.DoUpgrade || Form.DoInstall) {
                message = null;
                return true;
            }
            else {
                message = "Please choose one of the available actions to perform.";
                return false;
            }
        }

        /// <summary>
        /// Only the uninstall and upgrade flags are copied; when Install is the checked option both
        /// are written false.
        /// </summary>
        public override void Proceeded() {
            _ctx.DoUninstall = Form.DoUninstall;
            _ctx.DoUpgrade = Form.DoUpgrade;
        }
    }
}
