/*
 * Builds row actions and the bulk-action menu for a release team assignment grid, by overriding
 * GridGadget hooks and turning on print cards. Each row gets reactivate if the asset is closed and
 * quick edit if it is not, followed by the arrow link. NeededOperationSelection adds
 * CheckReactivate, which the reactivate branch casts to bool.
 */
using ElviRa.Models.Configuration;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
    public class ReleasePlanning_TeamAssignmentList_GridGadget : GridGadget {
        protected override bool ShowPrintCards {
            get { return true; }
        }

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            var attSel = base.NeededOperationSelection(tgt);
            attSel.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return attSel;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");
            var actionbtns = new V1Div("asset-actions");
            actionbtns.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionbtns);
            // For a closed Story the text key is Link'Reactivate'Story. The Href is the Reactivate
            // operation token and is set only when CheckReactivate is true; otherwise the link is
            // marked disabled.
            if (AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                var enableReactivate = (bool)asset.GetAttributeValue("CheckReactivate");
                if (!enableReactivate) { reactivate.Class += " disabled"; }
                else { reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token; }
                actionbtns.Add(reactivate);
            }
            else {
                // For open assets the popup is named after the type token, e.g.
                // popup:Widgets/Details/QuickEditTask, and the link is disabled when
                // Helper.IsReadOnly holds.
                var edit = new V1Link {
                    Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                if (!Helper.IsReadOnly(asset)) { edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token; }
                else { edit.Class += " disabled"; }
                actionbtns.Add(edit);
            }

            V1Link arrow = CreateArrowLink(asset);
            actionbtns.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            // Ranking shows only when rankable types are visible and multi-action ranking is not
            // disabled.
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            return new MultiActionMenuRenderer(new TeamAssignmentListMultiActionMenu(rankingOptions), false);
        }
    }
}
