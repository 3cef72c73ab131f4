/*
 * Adds actions to an asset's menu through an IActionAggregator, by prepending or extending, and
 * states which attributes it needs from the asset type.
 */
using System.Web.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    public interface IMenuExtender
    {
        void PrependMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite);
        void ExtendMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite);
        AttributeSelection NeededAttributes(IAssetType assetType);
    }
}
