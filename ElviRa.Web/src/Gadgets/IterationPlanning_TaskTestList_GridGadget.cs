/*
 * Renders the iteration-planning task and test list grid with print cards on. Each row gets an
 * actions cell styled by ActionsButtonType, holding one quick-action link followed by an arrow
 * link. Closed assets get Reactivate, gated by the CheckReactivate value that
 * NeededOperationSelection adds to the query. Open stories and defects get planner popups, enabled
 * when the user holds EditTasks or EditTests on the asset's scope. Other types get a quick-edit
 * popup unless read-only. Disabled links lose their Href and gain a "disabled" class.
 */
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets {
    using Services = ElviRa.Services;
    public class IterationPlanning_TaskTestList_GridGadget : GridGadget {
        private readonly Services _services;
        /// <summary>
        /// Either right is enough, since the check below uses HasSome.
        /// </summary>
        private readonly NamedBitCollection _rights;

        public IterationPlanning_TaskTestList_GridGadget(Services services, IMetaModel meta) {
            _services = services;
            _rights = meta.Rights("EditTasks,EditTests");
        }

        protected override bool ShowPrintCards => true;

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection result = base.NeededOperationSelection(tgt);
            // AddActions unboxes CheckReactivate for closed rows, so it must be part of the query.
            result.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return result;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");
            // Unlike the member-list grid, every row, whatever its type, gets the button class and
            // an action link.
            actions.AddClass(ActionsButtonType.ClassName);

            cell.Add(actions);
            V1Link arrow;

            // Closed state is tested before type, so a closed Story shows Reactivate, not Story
            // Planning.
            if(AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text",
                };

                // Throws if the attribute is missing, because the value is unboxed straight to
                // bool.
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

                // Effective rights come from the asset's Scope value, which must be an Oid.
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
                    // E.g. a Test row opens "popup:Widgets/Details/QuickEditTest".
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
            // TotalPages passes the grid's page count into the ranking submenu.
            var rankingSubmenuOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
            };
            return new MultiActionMenuRenderer(new TaskTestListMultiActionMenu(rankingSubmenuOptions), false);
        }
    }
}
