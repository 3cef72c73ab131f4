/*
 * Single-selection entries for a regression test. Inactivate and Reactivate are shown or hidden by
 * the DTO's Check flags and are always enabled. Delete is always shown and enabled by IsDeletable.
 * Watch and Unwatch depend on Message visibility and a subscription lookup by Oid token. The Copy
 * entry takes no DTO and is unconditional.
 */
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {

    #region single selection (no multiselect)
    
    public class RegressionTestInactivateAction : IActionItem {
        private readonly RegressionTestActionMenuDto _dto;

        public RegressionTestInactivateAction(RegressionTestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CheckInactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            // Inactivation goes through a popup widget, whereas reactivation requests the
            // RegressionTest.Reactivate operation directly.
            get { return "popup:Widgets/Details/InactivateRegressionTest"; }
        }

        public string Tag {
            get { return "Link'Inactivate'RegressionTest"; }
        }
    }

    public class RegressionTestReactivateAction : IActionItem {
        private readonly RegressionTestActionMenuDto _dto;

        public RegressionTestReactivateAction(RegressionTestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Hidden, not disabled, when CheckReactivate is false.
            get { return _dto.CheckReactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:RegressionTest.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'RegressionTest"; }
        }
    }

    public class RegressionTestDeleteAction : IActionItem {
        private readonly RegressionTestActionMenuDto _dto;

        public RegressionTestDeleteAction(RegressionTestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Visible for every test. IsDeletable alone decides whether it is clickable, with no
            // count check, unlike the plan and suite delete entries.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteRegressionTestDetails"; }
        }

        public string Tag {
            get { return "Link'Delete"; }
        }
    }

    public class RegressionTestWatchAction : IActionItem {
        private RegressionTestActionMenuDto _dto;

        public RegressionTestWatchAction(RegressionTestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                // Two conditions must hold: the Message asset type is visible, and
                // AssetSubscriptionProcessor finds no subscription for OidToken.
                return Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken);
            }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'RegressionTest"; }
        }
    }

    public class RegressionTestUnwatchAction : IActionItem {
        private RegressionTestActionMenuDto _dto;

        public RegressionTestUnwatchAction(RegressionTestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Mirrors the Watch entry with the subscription test negated; if Message is hidden,
            // neither entry appears.
            get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'RegressionTest"; }
        }
    }

    /// <summary>
    /// Has no constructor parameters and keeps no state. Its Href requests the Copy operation under
    /// the operationandassetredirect prefix, and the entry is always shown and enabled.
    /// </summary>
    public class RegressionTestCopyAction : IActionItem {
        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operationandassetredirect:Copy"; }
        }

        public string Tag {
            get { return "Link'Copy'RegressionTest"; }
        }
    }
    #endregion
}
