/*
 * Single-selection entries for a regression plan, all reading the plan menu DTO. Delete is always
 * listed but enabled only when the plan is deletable and has no live suites. Watch and Unwatch are
 * shown only while the Message asset type is visible, and they test the same subscription lookup
 * with opposite results.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    #region single selection (no mulitselection)

    public class RegressionPlanDeleteAction : IActionItem {
        private readonly RegressionPlanActionMenuDto _dto;

        public RegressionPlanDeleteAction(RegressionPlanActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Example: IsDeletable true with RegressionSuitesCount 2 leaves the entry greyed out;
            // it becomes enabled only at 0.
            get { return _dto.IsDeletable && _dto.RegressionSuitesCount == 0; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteRegressionPlanDetails"; }
        }

        public string Tag {
            get { return "Link'Delete"; }
        }
    }

    public class RegressionPlanWatchAction : IActionItem {
        private RegressionPlanActionMenuDto _dto;

        public RegressionPlanWatchAction(RegressionPlanActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Looks up a subscription by the plan's OidToken. With no subscription, this entry
            // shows and Unwatch hides, so while Message is visible exactly one of the pair appears
            // for a given lookup result.
            get { return Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'RegressionPlan"; }
        }
    }

    public class RegressionPlanUnwatchAction : IActionItem {
        private RegressionPlanActionMenuDto _dto;

        public RegressionPlanUnwatchAction(RegressionPlanActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'RegressionPlan"; }
        }
    }

    #endregion
}
