/*
 * Fills a breadcrumb entry from a Scope asset. ParentId is null and AncestorCount stays 0, so
 * EpicLineage treats a scope at the head of the list as a real root.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks 
{
    public class ScopeAncestryLink : AncestryLink
    {
        public ScopeAncestryLink(Asset scope, IUrlResolver urlResolver) {
            ParentId = null;
            Id = scope.Oid.Token;
            Name = (string)scope.GetAttributeValue("Name");
            AssetType = scope.Oid.AssetType.Token;
            AssetState = (AssetState)scope.GetAttributeValue("AssetState");
            Href = urlResolver.GetAssetSummaryUrl(Id);
            HoverHref = urlResolver.HoverPath(Id);
        }
    }
}
