/*
 * Turns one item into a project path view model. The label comes from the column heading,
 * visibility from the column term for this item, the ancestry links from the term's value, and the
 * mount id from a new GUID made on each call.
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
    /// Builds the project ancestry path for an item; unlike the epic path it has no description.
    /// </summary>
    public class ProjectPathColumnMappingDataSource : ColumnMappingDataSource {
        public ProjectPathColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager,
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }

        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            // AncestryLinks becomes null, rather than throwing, when the term's value is some
            // other type. The label also comes from Column.Heading, not the term's title.
            var projectPath = new ProjectPathViewModel {
                Label = Localizer.Resolve(Column.Heading),
                IsVisible = ColumnTerm.IsVisible(ambit),
                UniqueMountId = Guid.NewGuid().ToString(),
                AncestryLinks = ColumnTerm.GetValue(args) as IEnumerable<AncestryLink>
            };
            return projectPath;
        }
    }
}
