/*
 * Returns the relationship network around one asset as JSON for a visualization tree. Theme reads
 * the member's saved "topology" configuration for the asset's type and builds a node for the
 * asset. It links and stacks defect, story, test set and theme hubs onto that node, then attaches
 * the configuration to the resulting network.
 */
using System.Web.Mvc;
using System.Web.Script.Serialization;

using ElviRa.DocumentStorage;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Visualization;
using ElviRa.Web.Models.Visualization.Relationships;

namespace ElviRa.Web.Controllers
{
    public class VisualizationTreeController : IceNineController
    {
        private readonly D3Service _d3Service;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;

        public VisualizationTreeController(D3Service d3Service, IContextManager contextManager, IConfigRepository configs)
        {
            _d3Service = d3Service;
            _contextManager = contextManager;
            _configs = configs;
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Theme(string oidToken)
        {

            var config = _configs.RetrieveString("topology",
                _contextManager.AssetContext.AssetType.Token, (int) _contextManager.MemberContext.Key) ?? "";

            var network = ConfigureTheme(_d3Service.CreateNode(oidToken)).RetrieveNetwork();
            network.Configuration = config;
            return Json(network, JsonRequestBehavior.AllowGet);
        }

        private AssetNetwork ConfigureTheme(AssetNetwork theme)
        {
            // The child-theme hub passes each child network back through ConfigureTheme, so the
            // same hubs are applied at every level of the theme tree.
            return theme
                .LinkDefectHub()
                .LinkStoryHub()
                .LinkTestSetHub()
                .StackUpThemes()
                .StackUpDefects()
                .StackUpStories()
                .StackUpTestSets()
                .AddAHub(RelationType.ChildTheme, "Children:Theme", (network, s) => ConfigureTheme(network));
        }
    }
}
