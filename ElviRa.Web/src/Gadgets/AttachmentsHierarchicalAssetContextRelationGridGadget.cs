using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Attachment relation grid that clears the last cell of rows that are not attachments of the
    /// context asset.
    /// </summary>
    public class AttachmentsHierarchicalAssetContextRelationGridGadget : HierarchicalAssetContextRelationGridGadget
    {
        private readonly IAttachmentService _attachmentService;

        public AttachmentsHierarchicalAssetContextRelationGridGadget(ILocalizer localizer, IAttachmentService attachmentService)
            : base(localizer)
        {
            _attachmentService = attachmentService;
            // Don't show Context Relation nameLink and expand icon in grid when
            // context relation has only one Attachment, which is the one added in the
            // Attachment relation panel
            AddAfterRowHandler(ClearLastCell);
        }

        protected override void SelectNeededAttributes(IQuery2 query)
        {
            base.SelectNeededAttributes(query);
            // Attachment.Asset is needed so ClearLastCell can tell whether an attachment belongs
            // to the context asset.
            query.Selection.Add(Helper.ToAttributeDefinition("Attachment.Asset"));
        }

        private void ClearLastCell(Asset asset, GridRow row)
        {
            // Rows in edit mode are left untouched.
            if(!IsRowInEditMode(asset, new OidCollection()))
            {
                 //if it is not an Attachment associated with the context asset
                if (!(asset.AssetType.Is(Helper.ToAssetType("Attachment")) && this.IsContextOid(asset.GetAttributeValue("Asset") as Oid)))
                {
                    // Clearing the cell removes its whole contents, including the name link and
                    // the expand icon.
                    row.Cells.Last().ClearControls();
                }
            }
            
        }
        
        protected override object ModalConfigBuilder(IAddLinkSettings addLinkSettings, IAssetType assetType, Oid assetContext)
        {
            // The add dialog is configured only from the context oid. The link settings and asset
            // type are ignored.
            return new AttachmentModalConfiguration(Localizer, UrlResolver).ModalConfigBuilder(assetContext);
        }
    }
}
