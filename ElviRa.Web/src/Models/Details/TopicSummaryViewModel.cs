/*
 * Detail summary model bound to Topic assets through the shared base.
 */
namespace ElviRa.Web.Models.Details {
    using Retrieval;

    [AssetType("Topic")]
    public class TopicSummaryViewModel : BaseAssetSummaryViewModel { }
}
