/*
 * Holds the data that one breadcrumb entry carries; subclasses fill these properties in their
 * constructors.
 */
namespace ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks
{
    public abstract class AncestryLink
    {
        public string ParentId { get; set; }
        public string Id { get; set; }
        public int AncestorCount { get; set; }
        public string Name { get; set; }
        public string AssetType { get; set; }
        public AssetState AssetState { get; set; }
        public bool IsRestricted { get; set; }
        public string Href { get; set; }
        public string HoverHref { get; set; }

        /// <summary>
        /// Compares by the enum's numeric order, so every state at or above Closed counts as
        /// closed; IsDeleted works the same way from Deleted.
        /// </summary>
        public bool IsClosed {
            get { return AssetState >= AssetState.Closed; }
        }

        public bool IsDeleted {
            get { return AssetState >= AssetState.Deleted; }
        }

    }
}
