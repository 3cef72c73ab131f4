/*
 * Base for asset controllers, and the class attribute lets collaborators reach it. Summary
 * establishes the asset context from the oidToken route value and then calls the subclass's
 * RenderSummary. UpdateAsset goes through an IAssetService fetched from the service locator, and
 * Undelete goes through the injected recovery service. Subclasses use ViewWithAppropriateLayout to
 * render in a modal for AJAX requests and as a full page otherwise.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ServiceLocator = ElviRa.ServiceLocator.Locator;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    [AllowCollaboratorAccess(true)]
    public abstract class AssetController : IceNineController
    {
        private readonly IAssetRecoveryService _assetRecoveryService;
        private readonly IDatabase _database;
        private readonly IAssetService _assetService;
        protected AssetController(IAssetRecoveryService assetRecoveryService, IDatabase database)
        {
            _assetRecoveryService = assetRecoveryService;
            _database = database;
            // This service comes from the global locator rather than the constructor.
            _assetService = ServiceLocator.Locator.Resolve<IAssetService>();
        }

        protected IDatabase Database
        {
            get { return _database; }
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public virtual ActionResult Summary(string oidToken)
        {
            return RenderSummary(oidToken);
        }

        public abstract ActionResult RenderSummary(string oidToken);

        [HttpPut]
        public void UpdateAsset(string oidToken, string name, object value)
        {
            _assetService.UpdateAsset(oidToken, name, value);
        }

        [HttpPost]
        public ActionResult Undelete(string oid)
        {
            _assetRecoveryService.Undelete(oid);
            return new EmptyResult();
        }

        protected ActionResult ViewWithAppropriateLayout(string viewName)
        {
            // AJAX requests get the "asset-summary-modal" master view wrapped by WithScriptSite.
            // All other requests get "asset-summary-page".
            return Request.IsAjaxRequest() ? WithScriptSite(View(viewName, "asset-summary-modal")) : View(viewName, "asset-summary-page");
        }

    }
}
