/*
 * A planning grid of epics with quick actions on each row, draggable rows and a multi-action menu
 * whose ranking options depend on RankOrder. NeededOperationSelection adds CheckReactivate to the
 * selection so AddActions can read it for closed assets, and the Wsjf column is tracked.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class WorkitemPlanning_EpicBreakdownList_GridGadget : GridGadget  {
        private IAssetType _storyAssetType;
        protected IAssetType StoryAssetType {
            get {
                // Resolved once on first access and cached.
                return _storyAssetType ?? (_storyAssetType = Helper.ToAssetType("Story"));
            }
        }
        
        /// <summary>
        /// AddActions casts CheckReactivate to bool for closed assets, so it must be selected here.
        /// </summary>
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            var select = base.NeededOperationSelection(tgt);
            select.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return select;
        }

        /// <summary>
        /// Three cases: a closed asset gets Reactivate, linked only when CheckReactivate is true;
        /// an open Epic gets Add Child Epic in a modal; any other asset gets a quick-edit popup
        /// whose path ends with its type token, for example "Story" gives QuickEditStory. A
        /// read-only or non-reactivatable asset gets a disabled link instead. The arrow link is
        /// added in every case.
        /// </summary>
        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");
            actions.AddClass(ActionsButtonType.ClassName);
            cell.Add(actions);
            V1Link arrow;
            if(AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                var check = (bool)asset.GetAttributeValue("CheckReactivate");
                if(check) {
                    reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                } else {
                    reactivate.Class = reactivate.Class + " disabled";
                }
                actions.Add(reactivate);
            } else if (asset.AssetType.Token == "Epic") {
                var addChildEpic = new V1Link {
                    Text = Localizer.Resolve("Link'Add Child Epic"),
                    Class = "quick-action-text"
                };
                if (!Helper.IsReadOnly(asset)) {
                    addChildEpic.Href = "contextmodal:/Widgets/Details/AddWorkitemInLightbox?Mode=Add&NewType=Epic&config=" +
                       Uri.EscapeDataString(EpicAddChildEpicAction.ModalConfig());
                }
                else {
                    addChildEpic.Class += " disabled";
                }

                actions.Add(addChildEpic);
            } else {
                var edit = new V1Link {
                    Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                if(!Helper.IsReadOnly(asset)) {
                    edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
                } else {
                    edit.Class += " disabled";
                }
                
                actions.Add(edit);
            }
            arrow = CreateArrowLink(asset);
            actions.Add(arrow);
        }

        public override bool IsDraggable {
            get {
                return true;
            }
        }

        /// <summary>
        /// List, page and scope ranking are enabled only when RankOrder is set. The ranking submenu
        /// is hidden when DisableMultiActionRanking is true.
        /// </summary>
        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            var options = new RankSubmenu.Options() {
                RankingVisible = !DisableMultiActionRanking,
                RankingEnabled = true,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
                RankWsjfEnabled = true,
                ListRankingEnabled = null != RankOrder,
                PageRankingEnabled = null != RankOrder,
                ScopeRankingEnabled = null != RankOrder,
                GadgetPath = GadgetPath
            };

            return new MultiActionMenuRenderer(new WorkitemPlanning_EpicBreakdownList_MultiActionMenu(options), false);
        }

        protected override IEnumerable<string> GetColumnsToTrack() {
            return new List<string> {
                "Wsjf"
            };
        }
    }
}
