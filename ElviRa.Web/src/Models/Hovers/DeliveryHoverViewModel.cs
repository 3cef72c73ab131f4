/*
 * Holds the hover fields for Delivery assets: a title, package revision, package version and full
 * version as link fields, plus a rich-text description, each filled from the column of the same
 * name. The Localizer property resolves a localizer from the locator on its first read and keeps
 * it in _localizer.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Delivery")]
    public class DeliveryHoverViewModel
    {
        private ILocalizer _localizer;

        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public AssetLinkFieldViewModel PackageRevision { get; set; }

        [Column]
        public AssetLinkFieldViewModel PackageVersion { get; set; }

        [Column]
        public AssetLinkFieldViewModel FullVersion { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        protected ILocalizer Localizer
        {
            // The ?? operator keeps the first non-null localizer, so a null result from the
            // locator leads to another lookup on the next read.
            get { return _localizer ?? (_localizer = Locator.Resolve<ILocalizer>()); }
        }
    }
}
