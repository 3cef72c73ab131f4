/*
 * Controller for member group assets built on AssetController with MemberGroupModelBuilder; its
 * Page action renders the default view with no model.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class MemberGroupController : AssetController<MemberGroupModelBuilder>
    {
        public MemberGroupController(IAssetRecoveryService assetRecoveryService, MemberGroupModelBuilder modelBuilder, IDatabase database) : base(assetRecoveryService, modelBuilder, database) { }

        public ViewResult Page()
        {
            return View();
        }
    }
}
