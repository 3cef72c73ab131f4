/*
 * Fills a breadcrumb entry from an Epic asset.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks
{
    public class EpicAncestryLink : AncestryLink
    {
        public EpicAncestryLink(Asset epic, IUrlResolver urlResolver) {
            // The Super value is cast to Oid and its Token read, so Super must be loaded on the
            // asset.
            ParentId = ((Oid)epic.GetAttributeValue("Super")).Token;
            Id = epic.Oid.Token;
            // The SuperAndUp.@Count value is parsed from its string form; EpicLineage treats a
            // zero count on the first entry as a real root.
            AncestorCount = int.Parse(epic.GetAttributeValue("SuperAndUp.@Count").ToString());
            Name = (string)epic.GetAttributeValue("Name");
            AssetType = epic.Oid.AssetType.Token;
            AssetState = (AssetState)epic.GetAttributeValue("AssetState");
            Href = urlResolver.GetAssetSummaryUrl(Id);
            HoverHref = urlResolver.HoverPath(Id);
        }
    }
}
