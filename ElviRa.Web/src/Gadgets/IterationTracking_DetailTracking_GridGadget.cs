/*
 * Renders the iteration-tracking detail grid with print cards on. Each row gets one
 * state-dependent quick action and then an arrow link. Closed assets get Reactivate. Open assets
 * get QuickClose when quick actions are enabled in configuration, the asset allows quick close,
 * and the helper's required-at-close check is false. All other open assets get an Inactivate
 * popup. Each action is enabled by its own Check attribute, which NeededOperationSelection adds to
 * the query. The quick-close attributes are added only when the configuration flag read in the
 * constructor is on.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.Grids;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets {
    public class IterationTracking_DetailTracking_GridGadget : GridGadget {
        /// <summary>
        /// Read once in the constructor, so a configuration change does not reach an existing
        /// instance.
        /// </summary>
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickCloseAttribdefs;
        private readonly AttributeSelection _isRequiredAtCloseAttrDefs;

        public IterationTracking_DetailTracking_GridGadget(IModelConfiguration modelConfiguration, IMetaModel meta) {
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            // Naming CheckQuickClose for all four work item types lets one selection serve
            // whichever type a row has.
            _checkQuickCloseAttribdefs = new AttributeSelection("Story.CheckQuickClose,Defect.CheckQuickClose,Task.CheckQuickClose,Test.CheckQuickClose", meta);
            _isRequiredAtCloseAttrDefs = new AttributeSelection("Workitem.Scope.Scheme.IsRequiredAtClose", meta);
        }

        protected override bool ShowPrintCards => true;

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection result = base.NeededOperationSelection(tgt);
            result.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            result.Add(tgt.GetAttributeDefinition("CheckInactivate"));
            // These attributes are queried only when quick actions are enabled, matching the
            // branch in AddActions that reads them.
            if(_transitionsEnabled) {
                result.Add(_checkQuickCloseAttribdefs);
                result.Add(_isRequiredAtCloseAttrDefs);
            }
            return result;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");
            actions.AddClass(ActionsButtonType.ClassName);
            cell.Add(actions);
            V1Link arrow;

            if(AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text",
                };

                var canBeReactivated = (bool) asset.GetAttributeValue("CheckReactivate");

                if(canBeReactivated) {
                    reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                } else {
                    reactivate.Class += " disabled";
                }

                actions.Add(reactivate);
            } else if(_transitionsEnabled && GridGadgetHelper.IsQuickCloseEnabled(asset) && !GridGadgetHelper.IsRequiredAtClose(asset)) {
                var quickClose = new V1Link {
                    Text = Localizer.Resolve("Link'QuickClose"),
                    Class = "quick-action-text",
                };

                // The unboxing cast needs CheckQuickClose loaded, which the flag-guarded selection
                // provides.
                var canQuickClose = (bool) asset.GetAttributeValue("CheckQuickClose");

                if(canQuickClose) {
                    quickClose.Href = "operation:" + asset.AssetType.GetOperation("QuickClose").Token;
                } else {
                    quickClose.Class += " disabled";
                }

                actions.Add(quickClose);
            } else {
                var inactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Inactivate"),
                    Class = "quick-action-text",
                };

                // CheckInactivate is always selected, since this branch can run whatever the
                // configuration flag is.
                var canBeInactivated = (bool) asset.GetAttributeValue("CheckInactivate");

                if(canBeInactivated) {
                    // E.g. a Defect row opens "popup:Widgets/Details/InactivateDefect".
                    inactivate.Href = "popup:Widgets/Details/Inactivate" + asset.AssetType.Token;
                } else {
                    inactivate.Class += " disabled";
                }

                actions.Add(inactivate);
            }

            arrow = CreateArrowLink(asset);
            actions.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            var rankingSubmenuOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            // This menu, unlike the other grids' menus, also receives DataRetriever.
            return new MultiActionMenuRenderer(new IterationTracking_DetailTrackingListMultiActionMenu(DataRetriever, rankingSubmenuOptions), false);
        }
    }
}
