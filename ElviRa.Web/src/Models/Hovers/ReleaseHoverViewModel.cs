/*
 * Holds the hover fields for Release assets under the mentions-aware hover interface. Title,
 * description, value stream and attachments come from columns, a mention count comes from an
 * attribute query, and icon markup is keyed by the asset type token.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
	[AssetType("Release")]
	public class ReleaseHoverViewModel : IHoverViewModelWithMentions
	{
		[AssetTypeToken]
		public string AssetName { get; set; }

		[Oid]
		public string OidToken { get; set; }

		[Column]
		public AssetLinkFieldViewModel Title { get; set; }

		[Column]
		public RichTextFieldViewModel Description { get; set; }

		[Column]
		public TextFieldViewModel ValueStream { get; set; }
	
		/// <summary>
		/// This class reads only attachments from the NotesLinksAttachments column, with no links
		/// property alongside.
		/// </summary>
		[Column("NotesLinksAttachments")]
		public AttachmentsViewModel Attachments { get; set; }
		
		[AttributeDefinition("MentionedInExpressions.@Count")]
		public int MentionsCount { get; set; }

		/// <summary>
		/// Derives from MentionsCount: 0 gives false, and any positive count gives true.
		/// </summary>
		public bool IsMentioned
		{
			get
			{
				return MentionsCount > 0;
			}
		}

		public string GetIconMarkup()
		{
			var assetIconService = Locator.Resolve<IAssetIconService>();
			return assetIconService.GetAssetIconMarkup(AssetName);
		}
	}
}
