/*
 * Turns loaded assets into breadcrumb entries. Get switches on the asset's type token: Epic and
 * Scope assets become links filled from their attributes and the URL resolver, and any other type
 * becomes an empty unsupported link. GetRestrictedLink builds the placeholder entry and is the
 * only user of the localizer.
 */
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.Breadcrumbs
{
    public class AncestryLinkFactory : IAncestryLinkFactory
    {
        private readonly IUrlResolver _urlResolver;
        private readonly ILocalizer _localizer;

        public AncestryLinkFactory(IUrlResolver urlResolver, ILocalizer localizer) {
            _urlResolver = urlResolver;
            _localizer = localizer;
        }

        public AncestryLink Get(Asset asset) {
            switch (asset.Oid.AssetType.Token) {
                case "Epic":
                    return new EpicAncestryLink(asset, _urlResolver);
                case "Scope":
                    return new ScopeAncestryLink(asset, _urlResolver);
                default:
                    return new UnsupportedAncestryLink();
            }
        }

        public RestrictedAncestryLink GetRestrictedLink() {
            return new RestrictedAncestryLink(_localizer);
        }

    }
}
