/*
 * Builds the view model for a column that flags an asset's blocking issues. GetValue reads the
 * column's raw text, resolves an Oid through GetOid, and reads the count of blocking issues that
 * are not Closed. That count drives the tooltip text, the icon and HasBlockingIssue. The Link goes
 * to the BlockingIssues action and is built from the Oid token with the MVC URL helper passed to
 * the constructor.
 */
using System;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class BlockingIssuesIndicatorColumnMappingDataSource : ColumnMappingDataSource
    {
        /// <summary>
        /// Used only to build the Link in GetValue.
        /// </summary>
        private readonly IUrlHelper _mvcUrlHelper;
        
        /// <summary>
        /// The count covers blocking issues whose state is not Closed, so any open issue raises the
        /// indicator.
        /// </summary>
        private const string BlockingIssuesAssetStateClosedCountAttributeName = "BlockingIssues[AssetState!='Closed'].@Count";

        public BlockingIssuesIndicatorColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver, IUrlHelper mvcUrlHelper)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) 
        {
            _mvcUrlHelper = mvcUrlHelper;
        }

        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            
            CellArguments arguments = new CellArguments(asset);
            string rawValue = ColumnTerm.GetRawText(arguments);
            // The raw text is a string and never an Oid, so the Oid comes from the join or from
            // the asset itself.
            Oid oid = GetOid(ColumnTerm, rawValue, asset);
            // The count arrives as a double and is cast to int, so a null value throws. For
            // example, 3.0 becomes 3.
            int assetStateClosedCount = (int)(double)asset.GetAttributeValue(BlockingIssuesAssetStateClosedCountAttributeName);

            // With a count of 2, the icon path is set and HasBlockingIssue is true. With a count
            // of 0, ImagePath is an empty string. The count is also the format argument for the
            // localized tooltip.
            return new BlockingIssuesIndicatorViewModel
            {
                Label = Localizer.Resolve(Column.Heading),
                Title = string.Format(Localizer.Resolve("Tooltip'BlockingIssues'Icon"), assetStateClosedCount),
                Value = rawValue,
                Link = _mvcUrlHelper.Action("BlockingIssues", "BlockingIssue", new { oidToken = oid.Token }),
                ImagePath = assetStateClosedCount > 0
                    ? new Uri(UrlContext.Current.BaseApplicationUrl, "images/icons/blocking-issues-column-icon.png").AbsolutePath
                    : "",
                HasBlockingIssue = assetStateClosedCount > 0,
                IsVisible = ColumnTerm.IsVisible(ambit),
                AssetName = asset.GetAttributeValue(asset.AssetType.NameAttribute).ToString()
            };
        }

        /// <summary>
        /// Checks in order. An Oid value wins, then the left side of a joined attribute, then the
        /// asset's own Oid.
        /// </summary>
        private Oid GetOid(ColumnTerm columnTerm, object value, Asset asset)
        {
            if (value is Oid)
                return (Oid)value;
            
            if (IsJoined(columnTerm))
                return RetrieveJoinThroughOid(columnTerm, asset);
            
            return asset.Oid;
        }

        private Oid RetrieveJoinThroughOid(ColumnTerm columnTerm, Asset asset)
        {
            AttributeColumnTerm term = (AttributeColumnTerm)columnTerm;
            // The cast fails if the stored value is of another type.
            return ((Oid)(asset.GetAttributeValue(term.Definition.LeftDefinition)));
        }

        /// <summary>
        /// A term that is not an attribute column yields false rather than throwing.
        /// </summary>
        private bool IsJoined(ColumnTerm columnTerm)
        {
            AttributeColumnTerm term = columnTerm as AttributeColumnTerm;
            return term != null && term.Definition.RelatedAttribute != null;
        }
    }
}
