/*
 * Idea forum summary whose icon markup comes from the resolved IAssetIconService, which is given
 * the asset name and the friendly type name, with the two middle arguments left null.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Details {
    [AssetType("IdeaForum")]
    public class IdeaForumSummaryViewModel : BaseIdeaSummaryViewModel {
        public override string GetIconMarkup()
        {
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIconMarkup(
                AssetName,
                null,
                null,
                AssetTypeFriendlyName
            );
        }
    }
} 
