/*
 * Holds the hover fields for Budget assets: title, dates, description and project, each filled
 * from the column of the same name. It also offers icon markup, which the located icon service
 * builds from the asset type token.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
	[AssetType("Budget")]
	public class BudgetHoverViewModel : IHoverViewModel
	{
		[AssetTypeToken]
		public string AssetName { get; set; }

		[Oid]
		public string OidToken { get; set; }

		[Column]
		public AssetLinkFieldViewModel Title { get; set; }

		[Column]
		public TextFieldViewModel BeginDate { get; set; }

		[Column]
		public TextFieldViewModel EndDate { get; set; }

		[Column]
		public RichTextFieldViewModel Description { get; set; }

		[Column]
		public AssetLinkFieldViewModel Project { get; set; }

		/// <summary>
		/// Resolves the icon service from the locator on each call and returns whatever markup it
		/// gives for AssetName.
		/// </summary>
		public string GetIconMarkup()
		{
			var assetIconService = Locator.Resolve<IAssetIconService>();
			return assetIconService.GetAssetIconMarkup(AssetName);
		}
	}
}
