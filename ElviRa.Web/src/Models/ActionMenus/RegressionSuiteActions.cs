/*
 * Single-selection entries for a regression suite, all sharing the suite menu DTO. Generate
 * TestSet builds a context-modal Href that carries the suite's Oid token and a URL-escaped JSON
 * description of the modal, using the localizer to resolve its title. Delete is enabled only for a
 * deletable suite with no test sets. The Watch and Unwatch pair split on the same subscription
 * lookup.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;
using ElviRa.Web.Util;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.ActionMenus {
    #region single select ( no multiselect )

    public class RegressionSuiteGenereteTestSetAction : IActionItem {
        private RegressionSuiteActionMenuDto _dto;
        private readonly ILocalizer _localizer;

        public RegressionSuiteGenereteTestSetAction(RegressionSuiteActionMenuDto dto, ILocalizer localizer) {
            _dto = dto;
            _localizer = localizer;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Enabled unless the suite is read-only or deleted; it is always listed.
            get { return !_dto.IsReadOnly && !_dto.IsDeleted; }
        }

        public string Href {
            // The Oid token is appended as it is, while the config JSON goes through
            // Uri.EscapeDataString so its quotes, braces and ampersands cannot break the query
            // string.
            get { return "contextmodal:/Gadgets/AddNewAsset/DropDown/Controls/AddTestSet?ContextOid=" + _dto.OidToken + "&config=" + Uri.EscapeDataString(ModalConfig()); }
        }

        /// <summary>
        /// Builds an anonymous object and serialises it with ToJsonString, so property names such
        /// as gadgetAction and cssClass become the JSON keys.
        /// </summary>
        private string ModalConfig() {
            var modalConfig = new {
                title = _localizer.Resolve("Link'Generate TestSet"),
                position = "CenterScreen",
                name = "generate-test-set",
                buttons =
                    new object[] {
                        new {
                            // Button texts stay as resource keys, unlike the title, which is
                            // resolved here. Save and New and Cancel carry keyboard codes, while
                            // plain Save carries none.
                            text = "Link'Save",
                            gadgetAction = "V1.Gadgets.Detail.RegressionTestSetSave",
                            cssClass = ButtonClass.ButtonType.confirm.ClassName
                        },
                        new {
                            text = "Link'Save and New",
                            gadgetAction = "V1.Gadgets.Detail.RegressionTestSetSaveAndNew",
                            keyboard = 13,
                            cssClass = ButtonClass.ButtonType.confirm.ClassName
                        },
                        new {
                            text = "Link'Cancel",
                            gadgetAction = "V1.Gadgets.Detail.CancelModal",
                            keyboard = 27,
                            cssClass = ButtonClass.ButtonType.cancel.ClassName
                        }
                    }
            };
            return modalConfig.ToJsonString();
        }

        public string Tag {
            get { return "Link'Generate TestSet"; }
        }
    }

    public class RegressionSuiteDeleteAction : IActionItem {
        private readonly RegressionSuiteActionMenuDto _dto;

        public RegressionSuiteDeleteAction(RegressionSuiteActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Example: a deletable suite with TestSetCount 1 shows a disabled Delete; the entry is
            // enabled only at 0.
            get { return _dto.IsDeletable && _dto.TestSetCount == 0; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteRegressionSuiteDetails"; }
        }

        public string Tag {
            get { return "Link'Delete"; }
        }
    }

    public class RegressionSuiteWatchAction : IActionItem {
        private RegressionSuiteActionMenuDto _dto;

        public RegressionSuiteWatchAction(RegressionSuiteActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                // Shown while the Message asset type is visible and no subscription exists for
                // OidToken, the same rule the plan and test Watch entries use.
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
            get { return "Link'SubscribeToAsset'RegressionSuite"; }
        }
    }

    public class RegressionSuiteUnwatchAction : IActionItem {
        private RegressionSuiteActionMenuDto _dto;

        public RegressionSuiteUnwatchAction(RegressionSuiteActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // The inverse lookup of the Watch entry, so while Message is visible one of the two
            // appears.
            get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'RegressionSuite"; }
        }
    }

    #endregion
}
