/*
 * Wizard step for choosing the IIS website to install into. The page appears only for a fresh,
 * non-root install with more than one site; a single site is chosen without asking. On OK the
 * chosen site's root path is stored in the setup context.
 */
using System;
using static ElviRa.Setup.Utility.IIS;

namespace ElviRa.Setup.Wizard
{
    public class WebSiteSelectWizard : BaseWizard
    {
        private readonly ISetupContext _ctx;
        
        public WebSiteSelectWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
        {
            _ctx = ctx;
        }

        protected SelectListForm Form
        {
            get { return (SelectListForm)_window; }
        }

        public override bool PreActivate()
        {
            // Root deployments, uninstalls and upgrades skip this page.
            if (_ctx.RootDeployment) return false;

            if (_ctx.DoUninstall || _ctx.DoUpgrade) return false;

            if (_ctx.WebSites.Length > 1) return true;
            if (_ctx.WebSites.Length == 1)
            {
                // With one site there is nothing to choose, so its root path is taken directly and
                // the page is skipped.
                _ctx.WebSiteRootPath = _ctx.WebSites[0].RootPath;
                return false;
            }

            // Zero sites fails the step, since there is no place to install.
            throw new ApplicationException("No websites found in IIS.");
        }

        protected override BaseForm CreateForm()
        {
            var form = new SelectListForm(_forminfo) { HeaderText = @"Select a website in which to install:" };
            foreach (WebSite ws in _ctx.WebSites)
            {
                form.Items.Add(ws);
            }

            return form;
        }

        protected override void ActivateForm()
        {
            // Preselects the context's current website when the page is shown.
            Form.SelectedItem = _ctx.WebSite;
        }

        public override bool Proceeding(out string message)
        {
            // OK is refused until a site is selected, and Sequence's close handler shows this
            // message.
            if (Form.SelectedItem == null)
            {
                message = @"Please choose a website.";
                return false;
            }

            message = null;
            return true;
        }

        public override void Proceeded()
        {
            // Runs only after Proceeding has accepted, so SelectedItem is a WebSite here.
            _ctx.WebSiteRootPath = ((WebSite)Form.SelectedItem).RootPath;
        }


    }
}
