/*
 * A relation grid whose add-link modal is configured for attachments.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
	public class AttachmentsRelationGridGadget : RelationGridGadget
	{
		private readonly IAttachmentService _attachmentService;

		public AttachmentsRelationGridGadget(IAttachmentService attachmentService) {
			_attachmentService = attachmentService;
		}

		/// <summary>
		/// The settings and asset type arguments are not used; only the asset context is passed to
		/// the attachment modal configuration.
		/// </summary>
		protected override object ModalConfigBuilder(IAddLinkSettings addLinkSettings, IAssetType assettype, Oid assetContext) {
			return new AttachmentModalConfiguration(Localizer, UrlResolver).ModalConfigBuilder(assetContext);
		}
	}
}
