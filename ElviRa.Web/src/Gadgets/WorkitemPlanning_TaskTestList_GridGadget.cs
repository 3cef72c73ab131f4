/*
 * Renders the work item planning task and test list with print cards on. Each row gets an actions
 * cell with one quick-action link and then an arrow link. Closed assets get Reactivate, enabled
 * only when the CheckReactivate value that NeededOperationSelection adds to the query is true.
 * Open assets of any type get a quick-edit popup, disabled when the asset is read-only. Bulk
 * actions use the backlog multi-action menu.
 */
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets {
    public class WorkitemPlanning_TaskTestList_GridGadget : GridGadget {
        protected override bool ShowPrintCards => true;

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection result = base.NeededOperationSelection(tgt);
            // Needed because AddActions unboxes this value to bool for closed rows.
            result.Add(tgt.GetAttributeDefinition("CheckReactivate"));

            return result;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");
            actions.AddClass(ActionsButtonType.ClassName);
            cell.Add(actions);

            V1Link arrow;
            // There are no type-specific branches here, so open stories and defects also get the
            // Edit link.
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
            } else {
                var edit = new V1Link {
                    Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                    Class = "quick-action-text",
                };

                if(!Helper.IsReadOnly(asset)) {
                    // The popup path ends with the type token, e.g.
                    // "popup:Widgets/Details/QuickEditTask" for a Task.
                    edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
                } else {
                    // A read-only asset keeps a visible but inert Edit link.
                    edit.Class += " disabled";
                }

                actions.Add(edit);
            }

            arrow = CreateArrowLink(asset);
            actions.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            // Ranking appears only when rankable types are visible and multi-action ranking is not
            // disabled; whether it is enabled is a separate flag.
            var rankingSubmenuOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            return new MultiActionMenuRenderer(new BacklogMultiActionMenu(rankingSubmenuOptions), false);
        }
    }
}
