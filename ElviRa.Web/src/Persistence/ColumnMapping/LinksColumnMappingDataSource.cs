/*
 * Builds a links view model for one asset, holding its link count and a URL to the links-editor
 * gadget scoped to that asset.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class LinksColumnMappingDataSource : ColumnMappingDataSource {
        public LinksColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager,
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }

        public override object GetValue(Asset asset) {
            // The cast requires the resolved term to be a NoteLinksAttachmentsColumn; any other
            // term throws InvalidCastException.
            var columnTerm = (NoteLinksAttachmentsColumn)ColumnTerm;
            var args = new CellArguments(asset);

            return new LinksViewModel {
                Count = columnTerm.GetLinksCount(args),
                LinksEditorUrl = GadgetUrl("/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks", asset)
            };
        }

        private string GadgetUrl(string gadget, Asset asset)
        {
            // Both the context string and baseAssetId carry the asset's Oid token. For a token T
            // the context becomes "{AssetContext:T}".
            var urlArgs = new {
                gadget,
                WidgetAssetContext = "{AssetContext:" + asset.Oid.Token + "}",
                baseAssetId = asset.Oid.Token
            };
            return UrlResolver.GadgetPath(urlArgs);
        }
    }
}
