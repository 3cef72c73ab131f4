/*
 * Registers two client URL resolvers: "AssetDetail" points to the DetailPath action and
 * "AssetHover" to the HoverPath action, both on BulkRouteGenerator. Each uses its own one-time
 * key, so both registrations survive.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web
{
    public class V1UrlScriptSiteConfiguration : IScriptSiteConfiguration
    {
        private readonly IUrlResolver _urlResolver;

        public V1UrlScriptSiteConfiguration(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.RegisterOneTimeScript("V1.Url.RegisterAssetDetailResolver", "V1.Url.RegisterResolver(#,#);", "AssetDetail", _urlResolver.MvcAction("DetailPath", "BulkRouteGenerator"));
            scriptSite.RegisterOneTimeScript("V1.Url.RegisterAssetHoverResolver", "V1.Url.RegisterResolver(#,#);", "AssetHover", _urlResolver.MvcAction("HoverPath", "BulkRouteGenerator"));
        }
    }
}
