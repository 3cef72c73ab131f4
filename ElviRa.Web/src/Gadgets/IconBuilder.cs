/*
 * Produces asset-type icons by handing the request to the asset icon service resolved from the
 * service locator.
 */
using System.Collections.Generic;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    public static class IconBuilder
    {
        private static readonly IDictionary<string, string> _map = new Dictionary<string, string>
        {
            {"Epic", "icon/Epic-Icon"},
            {"Story", "icons/Feature-Icon"},
            {"Defect", "icons/Defect-Icon"},
            {"TestSet", "icons/RegressionTestSet-Icon"},
            {"Idea", "icons/Idea-Icon"}
        };

        public enum IconType
        {
            Detail = 0,
            Small = 1,
            Medium = 2,
            Large = 3
        }

        /// <summary>
        /// Resolves the service on every call and asks for the icon by the asset type's token and
        /// the tooltip, passing null for the two middle arguments; the IconType argument is not
        /// passed on.
        /// </summary>
        public static IRenderable CreateControl(IAssetType assetType, IconType type, string tooltip)
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIcon(assetType.Token, null, null, tooltip);
        }
    }
}
