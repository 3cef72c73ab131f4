/*
 * Contract for producing an ancestry link for an asset, or a restricted link.
 */
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;

namespace ElviRa.Web.DomainServices.Breadcrumbs {
    public interface IAncestryLinkFactory {
		AncestryLink Get(Asset asset);
        RestrictedAncestryLink GetRestrictedLink();
    }
}
