/*
 * Renders the iteration-planning member list grid, giving each row an actions cell. Member rows
 * get an empty actions div and stop there. Every other row gets one quick-action link and then an
 * arrow link. Closed assets get Reactivate, gated by CheckReactivate, which
 * NeededOperationSelection adds to the query. Open stories and defects get planner popups, enabled
 * only when the user holds an edit right on the asset's scope. Any other type gets a quick-edit
 * popup unless read-only. A disabled link keeps its text but has no Href and gains a "disabled"
 * class.
 */
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    using Services = ElviRa.Services;
    public class IterationPlanning_MemberList_GridGadget : GridGadget {
        private readonly Services _services;

        /// <summary>
        /// Both rights are loaded together; HasSome below treats holding either one as enough.
        /// </summary>
        private NamedBitCollection _rights;

        public IterationPlanning_MemberList_GridGadget(Services services, IMetaModel meta) {
            _services = services;
            _rights = meta.Rights("EditTasks,EditTests");
        }

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection result = base.NeededOperationSelection(tgt);
            // Selecting CheckReactivate here is what lets AddActions cast its value to bool for
            // closed rows.
            result.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return result;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");

            // Only non-member rows carry the grid-row-btn class.
            if(asset.AssetType.Token != "Member") {
                actions.AddClass("grid-row-btn");
            }

            cell.Add(actions);

            // Member rows end here with an empty actions div and no arrow.
            if(asset.AssetType.Token == "Member") {
                return;
            }

            V1Link arrow;

            if(AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text",
                };

                // The unboxing cast needs the attribute loaded with a bool value.
                var canBeReactivated = (bool) asset.GetAttributeValue("CheckReactivate");

                if(canBeReactivated) {
                    reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                } else {
                    reactivate.Class += " disabled";
                }

                actions.Add(reactivate);
            } else if(asset.AssetType.Token == "Story") {
                var storyPlanning = new V1Link {
                    Text = Localizer.Resolve("Link'Story Planning'Story"),
                    Class = "quick-action-text",
                };

                // Rights are checked against the asset's own Scope, so the same user may see the
                // link enabled on one row and disabled on another.
                var hasRights = _services.GetEffectiveRights((Oid) asset.GetAttributeValue("Scope")).HasSome(_rights);

                if(hasRights) {
                    storyPlanning.Href = "popup:Widgets/Details/StoryPlanner";
                } else {
                    storyPlanning.Class += " disabled";
                }

                actions.Add(storyPlanning);
            } else if(asset.AssetType.Token == "Defect") {
                var defectPlanning = new V1Link {
                    Text = Localizer.Resolve("Link'Defect Planning'Defect"),
                    Class = "quick-action-text",
                };

                var hasRights = _services.GetEffectiveRights((Oid) asset.GetAttributeValue("Scope")).HasSome(_rights);
                if(hasRights) {
                    defectPlanning.Href = "popup:Widgets/Details/DefectPlanner";
                } else {
                    defectPlanning.Class += " disabled";
                }

                actions.Add(defectPlanning);
            } else {
                var edit = new V1Link {
                    Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                    Class = "quick-action-text",
                };

                if(!Helper.IsReadOnly(asset)) {
                    // The popup path ends with the type token, e.g. a Task row gets
                    // "popup:Widgets/Details/QuickEditTask".
                    edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
                } else {
                    edit.Class += " disabled";
                }

                actions.Add(edit);
            }

            arrow = CreateArrowLink(asset);
            actions.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            // Ranking shows only when rankable types are visible and multi-action ranking is not
            // disabled.
            var rankingSubmenuOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            return new MultiActionMenuRenderer(new IterationPlanning_MemberListMultiActionMenu(rankingSubmenuOptions), false);
        }
    }
}
