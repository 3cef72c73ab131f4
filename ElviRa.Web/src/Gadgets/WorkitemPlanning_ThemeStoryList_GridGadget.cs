/*
 * Builds row actions and the bulk-action menu for a theme story list grid, by overriding
 * GridGadget hooks. Each row gets a reactivate link if the asset is closed and a quick edit link
 * otherwise, then the arrow link. CheckReactivate is added to the selection because the reactivate
 * branch casts it to bool.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
    public class WorkitemPlanning_ThemeStoryList_GridGadget : GridGadget {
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
            // The reactivate Href is the type's Reactivate operation token, set only when
            // CheckReactivate is true. For a Defect, the text key is Link'Reactivate'Defect.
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
                // Open assets get a popup such as popup:Widgets/Details/QuickEditStory; read-only
                // assets get a disabled link with no Href.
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
            // Ranking requires visible rankable types and multi-action ranking not being disabled;
            // numberOfPages becomes TotalPages.
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            return new MultiActionMenuRenderer(new ThemeStoryListMultiActionMenu(rankingOptions), false);
        }
    }
}
