/*
 * Builds the row actions and bulk-action menu for an iteration tracking grid that also lists
 * members, by overriding GridGadget hooks. Each non-member row gets either a quick close link or
 * an inactivate link, followed by the arrow link. NeededOperationSelection always adds
 * CheckInactivate, and it adds the quick-close checks only when quick actions are on. This matches
 * the attributes that AddActions can read in each case. Member rows get an empty action container.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.Grids;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
    public class IterationTracking_MemberList_GridGadget : GridGadget {
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickCloseAttribdefs;
        private readonly AttributeSelection _isRequiredAtCloseAttrDefs;

        public IterationTracking_MemberList_GridGadget(IModelConfiguration modelConfiguration, IMetaModel meta) : base() {
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            _checkQuickCloseAttribdefs =
                new AttributeSelection("Story.CheckQuickClose,Defect.CheckQuickClose,Task.CheckQuickClose,Test.CheckQuickClose",
                    meta);
            // This path reaches from the workitem through its Scope and Scheme to
            // IsRequiredAtClose, which AddActions consults through
            // GridGadgetHelper.IsRequiredAtClose.
            _isRequiredAtCloseAttrDefs = new AttributeSelection("Workitem.Scope.Scheme.IsRequiredAtClose", meta);
        }

        /// <summary>
        /// CheckInactivate is added unconditionally, because the inactivate branch in AddActions
        /// can run whether or not quick actions are enabled.
        /// </summary>
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection attSel = base.NeededOperationSelection(tgt);
            attSel.Add(tgt.GetAttributeDefinition("CheckInactivate"));
            if (_transitionsEnabled) {
                attSel.Add(_checkQuickCloseAttribdefs);
                attSel.Add(_isRequiredAtCloseAttrDefs);
            }
            return attSel;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");
            var actionbtns = new V1Div("asset-actions");
            // Member rows still get a container so the cell has the same structure, but they skip
            // the row-button class and return before any link or arrow is added.
            if (asset.AssetType.Token != "Member") { actionbtns.AddClass("grid-row-btn"); }
            cell.Add(actionbtns);
            if (asset.AssetType.Token == "Member") { return; }
            // Quick close needs all three conditions: quick actions on, quick close enabled for
            // the asset, and the scheme not requiring fields at close. If any one fails, the row
            // falls through to inactivate.
            if (_transitionsEnabled && GridGadgetHelper.IsQuickCloseEnabled(asset) && !GridGadgetHelper.IsRequiredAtClose(asset)) {
                var close = new V1Link {
                    Text = Localizer.Resolve("Link'QuickClose"),
                    Class = "quick-action-text"
                };
                var enableClose = (bool)asset.GetAttributeValue("CheckQuickClose");
                // The Href is the token of the type's QuickClose operation, so it is set only when
                // CheckQuickClose is true.
                if (enableClose) { close.Href = "operation:" + asset.AssetType.GetOperation("QuickClose").Token; }
                else { close.Class += " disabled"; }
                actionbtns.Add(close);
            }
            else {
                var remove = new V1Link {
                    Text = Localizer.Resolve("Link'Inactivate"),
                    Class = "quick-action-text"
                };
                var enableInactivate = (bool)asset.GetAttributeValue("CheckInactivate");
                // For a Task row the popup path is popup:Widgets/Details/InactivateTask.
                if (enableInactivate) { remove.Href = "popup:Widgets/Details/Inactivate" + asset.AssetType.Token; }
                else { remove.Class += " disabled"; }
                actionbtns.Add(remove);
            }

            V1Link arrow = CreateArrowLink(asset);
            actionbtns.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            // Unlike the other planning menus, this one also receives the gadget's DataRetriever.
            return new MultiActionMenuRenderer(new IterationTracking_MemberListMultiActionMenu(this.DataRetriever, rankingOptions), false);
        }
    }
}
