/*
 * Grid gadget for iteration scheduling. The titlebar names the timebox and team picked through
 * filter resolvers. The wrapper subscribes to a sync channel when the settings name a resolver for
 * one. Each row gets one action, chosen by its state and type: reactivate for closed items, a
 * planner popup for stories and defects, and quick edit for everything else, always followed by
 * the arrow link. The EditTasks and EditTests rights are resolved once in the constructor and
 * checked against the effective rights of the item's scope for the planner links.
 */
using System.Web;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets
{
    using Services = ElviRa.Services;
    [Settings(typeof(IterationSchedulingIterationGridSettings))]
    public class IterationSchedulingIterationGridGadget : GridGadget
    {
        private readonly Services _services;
        private readonly Persistence.IDatabase _database;
        /// <summary>
        /// Holding either of these rights in an item's scope is enough to enable its planner link,
        /// because the check uses HasSome.
        /// </summary>
        private readonly NamedBitCollection _rights;

        public IterationSchedulingIterationGridGadget(Services services, IMetaModel meta, Persistence.IDatabase database)
        {
            _services = services;
            _database = database;
            _rights = meta.Rights("EditTasks,EditTests");
        }

        private IFilterResolver TimeboxFilterResolver
        {
            get { return ResolverManager.Planning.IterationPlanning.ContentList.Filter.Timebox(FilterMeta); }
        }

        private IFilterResolver TeamFilterResolver
        {
            get { return ResolverManager.Planning.IterationPlanning.ContentList.Filter.Team(FilterMeta); }
        }

        /// <summary>
        /// The team filter shared across planning pages. GetSelectedTeam gives it priority over
        /// this grid's own team filter.
        /// </summary>
        private IFilterResolver PageCommonTeamFilterResolver
        {
            get { return ResolverManager.Planning.TeamCommon.Filter.Team(FilterMeta); }
        }

        /// <summary>
        /// The page-wide team wins unless it is "-". For example, a page filter of "-" and a grid
        /// filter of "Team:12" returns "Team:12".
        /// </summary>
        private string GetSelectedTeam()
        {
            var myTeamFilter = TeamFilterResolver.LoadValue();
            var pageCommonTeamFilter = PageCommonTeamFilterResolver.LoadValue();

            if (pageCommonTeamFilter != "-")
            {
                return pageCommonTeamFilter;
            }
            return myTeamFilter;
        }

        protected override bool ShowPrintCards
        {
            get { return true; }
        }

        /// <summary>
        /// The cast depends on the Settings attribute on the class providing an object that
        /// implements IIterationSchedulingIterationGridSettings.
        /// </summary>
        protected IIterationSchedulingIterationGridSettings Settings
        {
            get { return (IIterationSchedulingIterationGridSettings)base.Settings; }
        }

        protected override V1Div CreateGadgetWrapper(GridTable table, bool hasResults, Gadget filter, Paging paging)
        {
            var wrapper = base.CreateGadgetWrapper(table, hasResults, filter, paging);

            // Sync runs only when a resolver is configured and its value is a real id. Both "-"
            // and the null Oid token are skipped, and then no channel is registered and no
            // SourceSyncChannel attribute is written.
            if (!string.IsNullOrEmpty(Settings.SyncChannelResolver))
            {
                var syncChannelID = FilterMeta.GetResolver(Settings.SyncChannelResolver).LoadValue();

                if (syncChannelID != "-" && syncChannelID != Oid.Null.Token)
                {
                    RegisterSync(syncChannelID);
                    wrapper.Attributes.Add("SourceSyncChannel", syncChannelID);
                }
            }

            return wrapper;
        }

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
        {
            var select = base.NeededOperationSelection(tgt);
            // AddActions casts CheckReactivate to bool for closed assets, so it has to be loaded
            // with the row.
            select.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return select;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");
            var actionBar = new V1Div("asset-actions");
            actionBar.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionBar);

            V1Link link;

            // The closed check comes first, so a closed story or defect gets the reactivate link
            // and not a planner link.
            if (AssetIsClosed(asset))
            {
                var reactivate = new V1Link
                {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                var checkReactivate = (bool)asset.GetAttributeValue("CheckReactivate");
                // With CheckReactivate false, the reactivate link is shown but disabled and has no
                // operation href.
                if (checkReactivate)
                {
                    reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                }
                else
                {
                    reactivate.Class += " disabled";
                }
                actionBar.Add(reactivate);
            }
            else if (asset.AssetType.Token == "Story")
            {
                var storyPlanningText = Localizer.Resolve("Link'Story Planning'Story");

                var storyPlanningTextLink = new V1Link { Text = storyPlanningText, Class = "quick-action-text" };
                // The asset's Scope is cast to Oid, and the link is enabled when the effective
                // rights there contain at least one of EditTasks or EditTests.
                var checkRole = _services.GetEffectiveRights((Oid)asset.GetAttributeValue("Scope")).HasSome(_rights);

                if (checkRole)
                {
                    storyPlanningTextLink.Href = "popup:Widgets/Details/StoryPlanner";
                }
                else
                {
                    storyPlanningTextLink.Class += " disabled";
                }

                actionBar.Add(storyPlanningTextLink);
            }
            else if (asset.AssetType.Token == "Defect")
            {
                var defectPlanningText = Localizer.Resolve("Link'Defect Planning'Defect");
                var defectPlanningLink = new V1Link {Text = defectPlanningText, Class = "quick-action-text"};
                var checkRole = _services.GetEffectiveRights((Oid)asset.GetAttributeValue("Scope")).HasSome(_rights);

                if (checkRole)
                {
                    defectPlanningLink.Href = "popup:Widgets/Details/DefectPlanner";
                }
                else
                {
                    defectPlanningLink.Class += " disabled";
                }

                actionBar.Add(defectPlanningLink);
            }
            else
            {
                // Every other open type gets the quick edit link. It is disabled when
                // Helper.IsReadOnly reports the asset as read-only.
                var editText = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token);
                var editLink = new V1Link { Text = editText, Class = "quick-action-text" };

                if (!Helper.IsReadOnly(asset))
                {
                    editLink.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
                }
                else
                {
                    editLink.Class += " disabled";
                }

                actionBar.Add(editLink);
            }

            // The arrow link is added after whichever branch ran, so it always comes last in the
            // action bar.
            link = CreateArrowLink(asset);
            actionBar.Add(link);
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            // Ranking is shown only when rankable types are visible and multi-action ranking is
            // not disabled.
            var rankOptions = new RankSubmenu.Options
            {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages
            };

            return new MultiActionMenuRenderer(
                new IterationSchedulingListMultiActionMenu(rankOptions),
                false);
        }

        /// <summary>
        /// Builds the heading from the settings title and the timebox name, an optional team line,
        /// an empty stats span, and a quick-add menu on the right.
        /// </summary>
        protected override V1ControlRenderer CreateTitlebar()
        {
            var titlebar = new V1Div("titlebar");
            var h1 = new V1H1();
            titlebar.AddControl(h1);

            var title = Localizer.Resolve(Settings.Title);
            var teamText = Localizer.Resolve("Team");
            var timeboxValue = TimeboxFilterResolver.LoadValue();
            // The timebox name defaults to the localized "None". Only a value other than the null
            // token or "-" triggers a database lookup, and the name is then cut down through
            // LimitedDisplayName(50).
            var timeboxName = Localizer.Resolve("None");

            if (timeboxValue != Oid.Null.Token && timeboxValue != "-")
            {
                var timebox = _database.FindById<Models.Timebox>(timeboxValue);
                timeboxName = timebox.LimitedDisplayName(50);
            }

            var teamValue = GetSelectedTeam();
            var teamName = "";
            // "NULL" is shown as the localized "None". "-" leaves the name empty, which leaves out
            // the team block below. Any other value is loaded as a team by id.
            if (teamValue == "NULL")
            {
                teamName = Localizer.Resolve("None");
            }
            else if (teamValue != "-")
            {
                var team = _database.FindById<Persistence.Team>(teamValue);
                teamName = team.Name;
            }

            var quickAddMenu = new FluffyActionMenu(ScriptSite) {MenuButtonType = ButtonClass.ButtonType.create};

            // Both quick-add controls go into one menu, with QuickAddControl2 added first.
            AddQuickAdd(Settings.QuickAddControl2, quickAddMenu);
            AddQuickAdd(Settings.QuickAddControl, quickAddMenu);

            var prefix = new V1Span("prefix") {title};
            // The leading space separates the timebox name from the title in the prefix span.
            var name = new V1Span("name") {" " + timeboxName};

            h1.AddControl(prefix, name);

            if (!teamName.IsEmpty())
            {
                var teamLabel = new V1Span("team-label") {teamText + ":"};
                var teamValueSpan = new V1Span("team-name") {teamName};
                var teamAssignmentDiv = new V1Div("team-assignment") {teamLabel, teamValueSpan};
                titlebar.AddControl(teamAssignmentDiv);
            }

            // The grid-stats span is added empty.
            titlebar.AddControl(new V1Span("grid-stats"));
            titlebar.AddControl(new V1Span("r") {quickAddMenu});

            return titlebar;
        }
    }
}
