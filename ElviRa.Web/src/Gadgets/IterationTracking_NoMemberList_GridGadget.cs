/*
 * Builds the row action links and bulk-action menu for an iteration tracking grid with no member
 * list, by overriding GridGadget hooks. The constructor reads the quick-actions switch once into
 * _transitionsEnabled, and both NeededOperationSelection and AddActions branch on it. The
 * CheckQuickSignup values are therefore added only when AddActions will read them. With quick
 * actions on, rows get quick signup, or quick edit for test sets. With them off, stories and
 * defects each get a planner link gated by the Scope's effective rights, and every other type gets
 * quick edit. The arrow link always comes last.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
    using Services = ElviRa.Services;
    public class IterationTracking_NoMemberList_GridGadget : GridGadget {
        private readonly Services _services;
        /// <summary>
        /// One rights collection serves both the Story Planner and Defect Planner checks.
        /// </summary>
        private readonly NamedBitCollection _rights;
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickSignupAttribdefs;

        public IterationTracking_NoMemberList_GridGadget(IModelConfiguration modelConfiguration, Services services, IMetaModel meta) : base() {
            _services = services;
            _rights = meta.Rights("EditTasks,EditTests");
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            _checkQuickSignupAttribdefs = new AttributeSelection("Story.CheckQuickSignup,Defect.CheckQuickSignup,Task.CheckQuickSignup,Test.CheckQuickSignup", meta);
        }

        protected override bool ShowPrintCards {
            get { return true; }
        }

        /// <summary>
        /// Quick signup values are added only when quick actions are on, because AddActions reads
        /// CheckQuickSignup only in that case and its bool cast needs the value present.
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
                // Test sets take quick edit even when quick actions are on; the text key becomes
                // Link'Edit'TestSet.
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
                    // For a Defect row the Href is operation:Defect.QuickSignup. It is assigned
                    // before CheckQuickSignup is read, so a disabled link keeps its Href and is
                    // marked only by the disabled class.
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
                // This branch runs only when quick actions are off. The StoryPlanner popup is
                // attached when HasSome matches the effective rights on the story's Scope against
                // _rights; otherwise the link is disabled and has no Href.
                var sp = new V1Link {
                    Text = Localizer.Resolve("Link'Story Planning'Story"),
                    Class = "quick-action-text"
                };
                var scopeRights = _services.GetEffectiveRights((Oid)asset.GetAttributeValue("Scope"));
                var enableSP = scopeRights.HasSome(_rights) ? true : false;
                if (enableSP) { sp.Href = "popup:Widgets/Details/StoryPlanner"; }
                else { sp.Class += " disabled"; }
                actionbtns.Add(sp);
            }
            else if (asset.AssetType.Token == "Defect") {
                // This follows the same rule as the story branch, using the same rights and the
                // asset's own Scope, but it opens the DefectPlanner popup under the Defect
                // Planning text key.
                var dp = new V1Link {
                    Text = Localizer.Resolve("Link'Defect Planning'Defect"),
                    Class = "quick-action-text"
                };
                var scopeRights = _services.GetEffectiveRights((Oid)asset.GetAttributeValue("Scope"));
                var enableDP = scopeRights.HasSome(_rights) ? true : false;
                if (enableDP) { dp.Href = "popup:Widgets/Details/DefectPlanner"; }
                else { dp.Class += " disabled"; }
                actionbtns.Add(dp);
            }
            else {
                // Any other type, such as Task or Test with quick actions off, gets a popup named
                // after its token, e.g. popup:Widgets/Details/QuickEditTask. The link is disabled
                // when Helper.IsReadOnly holds.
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
            // Ranking is visible only when rankable types are shown and multi-action ranking is
            // not disabled; numberOfPages is passed on as TotalPages.
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages
            };
            return new MultiActionMenuRenderer(new IterationTracking_NoMemberListMultiActionMenu(rankingOptions), false);
        }
    }
}
