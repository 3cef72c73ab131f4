/*
 * Final confirmation page that summarizes what setup will do. It chooses uninstall, upgrade or
 * install wording, in that priority, and fills it from the context's instance, web location,
 * folder, database and server values.
 */
namespace ElviRa.Setup.Wizard
{
    public class ReadyWizard : BaseWizard
	{
        private readonly ISetupContext _ctx;
	
        public ReadyWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
        {
            _ctx = ctx;
        }

		protected override BaseForm CreateForm()
		{
            return new TextPanelForm(_forminfo) {HeaderText = "Setup is ready to perform the following actions:"};
		}

		/// <summary>
		/// The body text is built here rather than in CreateForm, taking the context's values as
		/// they are when this runs.
		/// </summary>
		protected override void ActivateForm()
		{
			((TextPanelForm) _window).BodyText = GetConfirmText();
		}

        private string GetConfirmText()
        {
            if (_ctx.DoUninstall) return GetUninstallConfirmText();
            if (_ctx.DoUpgrade) return GetUpgradeConfirmText();
            return GetInstallConfirmText();
        }

        private string GetUninstallConfirmText()
        {
            // The database line reads "deleted" or "preserved" according to DeleteDatabase; the
            // web location is the site URL followed by the application name.
            return string.Format("Instance {0} (release {5}) will be uninstalled:\r\n \r\n" +
                                 " - Web location {7}/{1} will be deleted.\r\n \r\n" +
                                 " - Physical folder {2} will be deleted.\r\n \r\n" +
                                 " - Database {3} on server {4} will be {6}.",
                                 _ctx.Instance, _ctx.WebApp, _ctx.WebDir, _ctx.DbName, _ctx.DbServer,
                                 _ctx.OldAppVersion, _ctx.DeleteDatabase ? "deleted" : "preserved", _ctx.WebSite.Url);
        }

        private string GetUpgradeConfirmText()
        {
            // Only a strictly higher new version yields upgrade wording; equal versions, or a
            // lower new one, get repair wording. Both strings receive the same arguments, though
            // the repair text leaves {1} and {2} unused.
            return _ctx.OldAppVersion < _ctx.NewAppVersion ? 
                string.Format("Instance {0} will be upgraded from {1} to {2}:\r\n \r\n" +
                              " - Web location {7}/{3} will remain.\r\n \r\n" +
                              " - Physical folder {4} will remain.\r\n \r\n" +
                              " - Database {5} on server {6} will remain.",
                              _ctx.Instance, _ctx.OldAppVersion, _ctx.NewAppVersion, _ctx.WebApp,
                              _ctx.WebDir, _ctx.DbName, _ctx.DbServer, _ctx.WebSite.Url) :

                string.Format("Instance {0} will be repaired:\r\n \r\n" +
                              " - Web location {7}/{3} will remain.\r\n \r\n" +
                              " - Physical folder {4} will remain.\r\n \r\n" +
                              " - Database {5} on server {6} will remain.",
                              _ctx.Instance, _ctx.OldAppVersion, _ctx.NewAppVersion, _ctx.WebApp,
                              _ctx.WebDir, _ctx.DbName, _ctx.DbServer, _ctx.WebSite.Url);            
        }

        private string GetInstallConfirmText()
        {
            // Whether the database is described as upgraded or created depends on querying, at the
            // moment the text is built, whether DbName exists.
            return string.Format("Instance {0} will be installed:\r\n \r\n" +
                                 " - Web location {6}/{1} will be created.\r\n \r\n" +
                                 " - Physical folder {2} will be created.\r\n \r\n" +
                                 " - Database {3} on server {4} will be {5}.",
                _ctx.Instance, _ctx.WebApp, _ctx.WebDir, _ctx.DbName, _ctx.DbServer, _ctx.DatabaseExists(_ctx.DbName) ? "upgraded": "created", _ctx.WebSite.Url);
        }
	}
}
