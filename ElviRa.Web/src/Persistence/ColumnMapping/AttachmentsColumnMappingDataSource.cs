/*
 * Builds the attachments cell for an asset: a count read from the column term, which GetValue
 * casts to NoteLinksAttachmentsColumn, plus a gadget URL that opens the attachments editor for
 * that asset.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class AttachmentsColumnMappingDataSource : ColumnMappingDataSource
    {
        public AttachmentsColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver)
        {}
        
        public override object GetValue(Asset asset)
        {
            var args = new CellArguments(asset);
            return new AttachmentsViewModel
            {
                Count = ((NoteLinksAttachmentsColumn)ColumnTerm).GetAttachmentsCount(args),
                AttachmentsEditorUrl = GadgetUrl("/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments", asset)
            };
        }

        private string GadgetUrl(string gadget, Asset asset)
        {
            // The asset's Oid token is passed twice, once wrapped in an AssetContext placeholder
            // and once bare as assetOidToken.
            return UrlResolver.GadgetPath(new {gadget = gadget, AssetContext = "{AssetContext:" + asset.Oid.Token + "}", assetOidToken = asset.Oid.Token});
        }
    }
}
