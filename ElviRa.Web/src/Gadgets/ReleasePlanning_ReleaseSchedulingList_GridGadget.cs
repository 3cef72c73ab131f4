/*
 * Builds the title bar, row actions, ranking menu and add context for a release scheduling grid,
 * by overriding GridGadget hooks. The title bar reads the saved Scope and Team filter values,
 * choosing planning-room or ordinary resolvers by whether a room context is set. It looks those
 * values up in _database to show the scope name and team names beside a create menu. Row actions
 * offer reactivate for closed assets and quick edit otherwise. NeededOperationSelection adds
 * CheckReactivate because the reactivate branch reads it. The multi-action menu enables WSJF
 * ranking, and tracks the Wsjf column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util.Filters;
using Scope = ElviRa.Web.Models.Scope;

namespace ElviRa.Web.Gadgets {
    public class ReleasePlanning_ReleaseSchedulingList_GridGadget : GridGadget {
        private readonly IDatabase _database;
        private readonly IAssetType _scopeAssetType;

        public ReleasePlanning_ReleaseSchedulingList_GridGadget(IDatabase database, IMetaModel meta) : base() {
            _database = database;
            _scopeAssetType = meta.GetAssetType("Scope");
        }

        protected override bool ShowPrintCards {
            get { return true; }
        }

        /// <summary>
        /// When RoomContext is Oid.Null, the release-planning filter resolver is used; otherwise
        /// the planning-room resolver is used. TeamFilterResolver applies the same rule.
        /// </summary>
        private IFilterResolver ScopeFilterResolver {
            get {
                return ContextManager.RoomContext == Oid.Null
                    ? ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Scope(Global.FilterMeta)
                    : ResolverManager.PlanningRoom.ReleaseSchedulingList.Scope(Global.FilterMeta);
            }
        }

        private IFilterResolver TeamFilterResolver {
            get {
                return ContextManager.RoomContext == Oid.Null
                    ? ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Team(Global.FilterMeta)
                    : ResolverManager.PlanningRoom.ReleaseSchedulingList.Team(Global.FilterMeta);
            }
        }

        protected override V1ControlRenderer CreateTitlebar() {
            var titlebar = new V1Div("titlebar");
            var title = new V1H1();
            titlebar.AddControl(title);

            string titleValue = Localizer.Resolve(Settings.Title);
            string teamLabel = Localizer.Resolve("Team");

            // A value of "-" means no scope is selected in the filter, so the primary scope
            // context token is looked up instead; the scope is used later for the title name.
            string scopeValue = ScopeFilterResolver.LoadValue();
            Scope scope = _database.FindById<Scope>(scopeValue == "-" ? ContextManager.PrimaryScopeContextToken : scopeValue);

            string teamValue = TeamFilterResolver.LoadValue();
            string teamName = "";

            // "NULL" is shown as the localized None, and "-" leaves teamName empty. Any other
            // value is treated as comma-separated team ids: "A,B" does two FindById lookups and
            // combines the two names with ", ".
            if(teamValue == "NULL") {
                teamName = Localizer.Resolve("None");
            } else if(teamValue != "-") {
                var teams = teamValue.Split(',').Select(team => _database.FindById<Team>(team));
                teamName = teams.Select(team => team.Name).Join(", ");
            }

            // Both quick-add controls go into one create menu, the second control first. The menu
            // is placed last in the title bar, in the "r" span.
            var addnew = new FluffyActionMenu(ScriptSite) { MenuButtonType = ButtonClass.ButtonType.create };

            AddQuickAdd(Settings.QuickAddControl2, addnew);
            AddQuickAdd(Settings.QuickAddControl, addnew);
            var prefix = new V1Span("prefix") { titleValue };
            // A leading space separates the scope name from the title prefix; 50 is passed as the
            // display-name limit.
            var name = new V1Span("name") { " " + scope.LimitedDisplayName(50) };
            title.AddControl(prefix, name);

            // The team label block is added only when a team value produced text, so an unset team
            // filter ("-") shows no team line.
            if (!teamName.IsEmpty()) {
                var teamLbl = new V1Span("team-label") { teamLabel + ":" };
                var teamNm = new V1Span("team-name") { teamName };
                var teamAssignment = new V1Div("team-assignment") { teamLbl, teamNm };
                titlebar.AddControl(teamAssignment);
            }
            titlebar.AddControl(new V1Span("r") { addnew });

            return titlebar;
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
            // Closed assets get reactivate, whose Href is the Reactivate operation token when
            // CheckReactivate is true. Open assets get quick edit, which is disabled for read-only
            // assets.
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
            // RankingEnabled is always true here, and visibility depends only on
            // DisableMultiActionRanking. List, page and scope ranking are each enabled only when
            // RankOrder is non-null, and GadgetPath is passed to the menu.
            RankSubmenu.Options rankingOptions = new RankSubmenu.Options() {
                RankingVisible = !DisableMultiActionRanking,
                RankingEnabled = true,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages,
                RankWsjfEnabled = true,
                ListRankingEnabled = RankOrder != null,
                PageRankingEnabled = RankOrder != null,
                ScopeRankingEnabled = RankOrder != null,
                GadgetPath = GadgetPath
            };
            return new MultiActionMenuRenderer(new ReleaseSchedulingListMultiActionMenu(rankingOptions), false);
        }

        /// <summary>
        /// Wsjf is the only column returned for tracking.
        /// </summary>
        protected override IEnumerable<string> GetColumnsToTrack() {
            return new List<string>() { "Wsjf" };
        }

        /// <summary>
        /// New items take the first Scope found in the filter bubble context. If that Oid is null,
        /// the base class chooses the context.
        /// </summary>
        protected override Oid GetContextOidForAdd() {
            Oid oid = FilterBubbleContext.GetFirstContextOidForAssetType(_scopeAssetType);
            return oid.IsNull ? base.GetContextOidForAdd() : oid;
        }
    }
}
