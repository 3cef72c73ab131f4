/*
 * Turns one item into an epic path view model. The label comes from the column heading, visibility
 * comes from the column term checked against the item, and the ancestry links come from the term's
 * value for that item.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping {
    /// <summary>
    /// Builds the epic ancestry path for an item.
    /// </summary>
    public class EpicPathColumnMappingDataSource : ColumnMappingDataSource {
        public EpicPathColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager,
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }

        /// <summary>
        /// The label is read from Column.Heading rather than ColumnTerm.Title. The ambit feeds only
        /// the visibility check, and the cell arguments feed only the value read.
        /// </summary>
        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            
            // AncestryLinks is null if the term's value is not a sequence of links.
            var foundEpicPath = new EpicPathViewModel {
                Label = Localizer.Resolve(Column.Heading),
                IsVisible = ColumnTerm.IsVisible(ambit),
                AncestryLinks = ColumnTerm.GetValue(args) as IEnumerable<AncestryLink>,
                UniqueMountId = Guid.NewGuid().ToString(),
                Description = Helper.GetDescriptionText(Column)
            };

            return foundEpicPath;
        }
    }
}
