/*
 * Wizard page that asks for the new web application's name. It rejects blank names and names
 * already used under the site's root path, then stores the accepted name in the context's WebApp.
 */
using System;

namespace ElviRa.Setup.Wizard
{
	public class InstanceNameWizard : BaseWizard
	{
        private readonly ISetupContext _ctx;
	
	    public InstanceNameWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
	    {
	        _ctx = ctx;
	    }

	    protected TextEntryForm Form
	    {
            get { return (TextEntryForm)_window; }
	    }

		/// <summary>
		/// The page is skipped for uninstall, upgrade and root deployments.
		/// </summary>
		public override bool PreActivate()
		{
            return !_ctx.DoUninstall && !_ctx.DoUpgrade && !_ctx.RootDeployment;
		}

        protected override BaseForm CreateForm()
        {
            return new TextEntryForm(_forminfo)
                         {
                             HeaderText = "What do you want to name this web application?", 
                             HelpImageResourceName = "setup-and-server"
                         };
        }

        protected override void ActivateForm()
        {
            Form.UserText = _ctx.WebApp;
        }

		public override bool Proceeding(out string message)
		{
			if (string.IsNullOrEmpty(Form.UserText))
			{
				message = "Please enter a non-blank name.";
				return false;
			}
            // Uniqueness is checked under WebSiteRootPath, while the message shows the site URL
            // followed by "/" and the entered name.
            if (_ctx.DoesInstanceExist(_ctx.WebSiteRootPath, Form.UserText))
            {
                message = String.Format("An instance already exists at the path {0}/{1}.  Please enter a unique name.",
                                        _ctx.WebSite.Url, Form.UserText);
                return false;
            }
			message = null;
			return true;
		}

		public override void Proceeded()
		{
			_ctx.WebApp = Form.UserText;
		}
    }
}
