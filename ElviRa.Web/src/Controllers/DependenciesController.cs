/*
 * Serves the page for assigning dependencies in either direction. Each action builds its own view
 * model from the context manager's current asset list context and the shared list of allowed asset
 * types, then renders one shared view.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class DependenciesController : IceNineController
    {
        private readonly IContextManager _contextManager;
        private readonly IEnumerable<IAssetType> _validDependencyAssetTypes;

        public DependenciesController(IContextManager contextManager, IMetaModel meta)
        {
            _contextManager = contextManager;
            // Built once per controller instance from the meta model; only the PrimaryWorkitem and
            // Epic asset types are offered to both view models.
            _validDependencyAssetTypes = new List<IAssetType>
            {
                meta.GetAssetType("PrimaryWorkitem"),
                meta.GetAssetType("Epic")
            };
        } 
        
        [EstablishAssetListContext("assetListContext")]
        public ActionResult AssignDownstream()
        {
            var viewModel = new AssignDownstreamDependenciesViewModel(_contextManager.AssetListContext, _validDependencyAssetTypes);
            // Upstream and downstream render this same view; only the view model type tells them
            // apart.
            return View("assign-dependencies", viewModel);
        }

        [EstablishAssetListContext("assetListContext")]
        public ActionResult AssignUpstream()
        {
            var viewModel = new AssignUpstreamDependenciesViewModel(_contextManager.AssetListContext, _validDependencyAssetTypes);
            return View("assign-dependencies", viewModel);
        }
    }
}
