/*
 * Builds the row action links and the bulk-action menu for an iteration planning grid with no
 * member list, by overriding GridGadget hooks. The constructor reads the quick-actions switch once
 * into _transitionsEnabled. NeededOperationSelection and AddActions both branch on that flag, so
 * the CheckQuickSignup value is added to the selection in exactly the case where AddActions reads
 * it. With quick actions on, rows get a quick signup link, or quick edit for test sets. With them
 * off, stories get a rights-gated Story Planner link and all other types get quick edit.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
    using Services = ElviRa.Services;
    public class IterationPlanning_NoMemberList_GridGadget : GridGadget {
        private readonly Services _services;
        /// <summary>
        /// Compared against the effective rights on a story's Scope to decide whether the Story
        /// Planner link is live.
        /// </summary>
        private readonly NamedBitCollection _storyRights;
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickSignupAttribdefs;

        public IterationPlanning_NoMemberList_GridGadget(IModelConfiguration modelConfiguration, Services services, IMetaModel meta) : base() {
            _services = services;
            _storyRights = meta.Rights("EditTasks,EditTests");
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            _checkQuickSignupAttribdefs = new AttributeSelection("Story.CheckQuickSignup,Defect.CheckQuickSignup,Task.CheckQuickSignup,Test.CheckQuickSignup", meta);
        }

        protected override bool ShowPrintCards {
            get { return true; }
        }

        /// <summary>
        /// The CheckQuickSignup values are added only when quick actions are on, because AddActions
        /// reads them only then, and its bool cast needs the value to be present.
        /// </summary>
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            var attSel = base.NeededOperationSelection(tgt);
            if (_transitionsEnabled) {
                attSel.Add(_checkQuickSignupAttribdefs);
            }
            return attSel;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");
            var actionbtns = new V1Div("asset-actions");
            actionbtns.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionbtns);
            if (_transitionsEnabled) {
                // Test sets get quick edit rather than signup even with quick actions on; for this
                // type the text key is Link'Edit'TestSet.
                if (asset.AssetType.Token == "TestSet") {
                    var edit = new V1Link {
                        Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                        Class = "quick-action-text"
                    };
                    if (!Helper.IsReadOnly(asset)) { edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token; }
                    else { edit.Class += " disabled"; }
                    actionbtns.Add(edit);
                }
                else {
                    // The Href comes from the type token, so a Task row yields
                    // operation:Task.QuickSignup. It is set before the enable check, so a disabled
                    // link keeps its Href and differs only by the disabled class.
                    var quickSignup = new V1Link {
                        Href = "operation:" + asset.AssetType.Token + ".QuickSignup",
                        Text = Localizer.Resolve("Link'QuickSignup'" + asset.AssetType.Token),
                        Class = "quick-action-text"
                    };

                    var enableQuickSignup = (bool)asset.GetAttributeValue("CheckQuickSignup");
                    if (!enableQuickSignup) { quickSignup.Class += " disabled"; }
                    actionbtns.Add(quickSignup);
                }
            }
            else if (asset.AssetType.Token == "Story") {
                // This branch runs only with quick actions off. The Story Planner popup is
                // attached when the Scope's effective rights pass HasSome against _storyRights;
                // otherwise the link is shown disabled with no Href.
                var sp = new V1Link {
                    Text = Localizer.Resolve("Link'Story Planning'Story"),
                    Class = "quick-action-text"
                };
                var scopeRights = _services.GetEffectiveRights((Oid)asset.GetAttributeValue("Scope"));
                var enableSP = scopeRights.HasSome(_storyRights) ? true : false;
                if (enableSP) { sp.Href = "popup:Widgets/Details/StoryPlanner"; }
                else { sp.Class += " disabled"; }
                actionbtns.Add(sp);
            }
            else {
                // The popup path is named after the type token, e.g.
                // popup:Widgets/Details/QuickEditDefect. A read-only asset gets a disabled link
                // with no Href.
                var edit = new V1Link {
                    Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                if (!Helper.IsReadOnly(asset)) { edit.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token; }
                else { edit.Class += " disabled"; }
                actionbtns.Add(edit);
            }
            var arrow = CreateArrowLink(asset);
            actionbtns.Add(arrow);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            // Ranking is shown only when rankable types are visible and multi-action ranking is
            // not switched off.
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages
            };
            return new MultiActionMenuRenderer(new IterationPlanning_NoMemberListMultiActionMenu(rankingOptions), false);
        }
    }
}
