/*
 * Serves the dependency board with date-based columns. Execute reads the request parameters,
 * resolves the scope context and checks the team filter against it. It then works out the time
 * range and builds a DateColumnStrategy from the duration, the interval and that range, before
 * handing everything to the shared QueryResults. Boards whose rows are scopes use the
 * schedule-aware time range, and a startDate parameter overrides the computed begin.
 */
using ElviRa.Meta;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Milestones;
using ElviRa.Web.Reports.DependencyBoard.Card;
using ElviRa.Web.Reports.DependencyBoard.Column;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;
using static ElviRa.CubeQuery;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// First Position: Scope
    /// Second Position: Date column headers 
    /// </summary>
    public class DependencyBoardDateQuery : ADependencyBoardQuery
    {
        public const string Name = "DependencyBoardDate";
        public const string Description = "Provides data required to chart dependencies between epics and workitems";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly Config.IScopeContextResolver scopeResolver;
        private readonly ILocalizerResolver localizer;
        private readonly IUserSettingsService userSettings;
        private readonly IMilestoneService milestoneService;

        /// <summary>
        /// This report's own parameters are merged by name with the shared ScopeParameterList.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
        {
            new ReportQueryParameter("team", false), // t_actiive
            new ReportQueryParameter("epic", false), // e_active
            new ReportQueryParameter("epicOwner", false), // e_active
            new ReportQueryParameter("rowAssetType", "Team"), // t_dependent
            new ReportQueryParameter("showClosedTimeboxes", "true"),

            // scenario 1+3
            new ReportQueryParameter("startDate", false), // d_Earliest
            new ReportQueryParameter("duration", "0"),
            new ReportQueryParameter("interval", "Week"),
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public DependencyBoardDateQuery(IMetaModel meta,
            IDataRetriever services,
            Config.IScopeContextResolver scopeResolver,
            ILocalizerResolver localizer,
            IUserSettingsService userSettings,
            IMilestoneService milestoneService) : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
            this.userSettings = userSettings;
            this.milestoneService = milestoneService;
        }

        /// <summary>
        /// The order matters: the time range must exist before the column strategy is built from
        /// it, and both are needed by QueryResults.
        /// </summary>
        public override Dictionary<string, List<dynamic>> Execute(IDictionary<string, string> inputParameters)
        {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

            var project = parameters.GetOid(meta, "project");
            var program = parameters.GetOid(meta, "program");
            var valueStream = !program.IsNull;
            var schedule = parameters.GetOid(meta, "schedule");
            var scopeContext = ResolveScope(scopeResolver, meta, parameters);
            var rowAssetType = parameters.GetAssetType("rowAssetType");
            var showClosedTimeboxes = parameters.GetBool("showClosedTimeboxes") ?? true;
            // When showClosedProjects is absent, closed projects are hidden; when
            // showClosedTimeboxes is absent, closed timeboxes are shown.
            var showClosedProjects = parameters.GetBool("showClosedProjects") ?? false;
            var team = parameters.GetOid(meta, "team");
            var epic = parameters.GetOid(meta, "epic");
            var epicOwner = parameters.GetOid(meta, "epicOwner");

            Oid rowTeam = null;
            // A missing or null team passes through unchanged. A given team is kept only if it has
            // workitems in a scope of the context; otherwise rowTeam stays null, the same as a
            // missing team.
            if (team == Oid.Null || team == null)
            {
                rowTeam = team; // Note: If team querystring is missing, set to null to override rowAssetType.token
            }
            else
            {
                var teamAssetType = meta.GetAssetType("Team");
                var teamID = teamAssetType.GetAttributeDefinition("ID");
                var teamQuery = new Query2(teamAssetType)
                {
                    IsHistorical=false
                };
                teamQuery.Filter.Include(teamAssetType.GetAttributeDefinition("Workitems.Scope"), scopeContext);
                teamQuery.Filter.Include(teamID, team);
                var teamQr = services.Retrieve(teamQuery);
                if (teamQr.Assets.Count > 0)
                {
                    rowTeam = team;
                }
            }

            // The top-scope restriction applies only when neither a schedule nor a program is
            // given, and then only the project's own dates count.
            var restrictToTopScope = schedule.IsNull && program.IsNull
                                         ? project
                                         : Oid.Null;
            // The valueStream argument is whether rows are scopes, and startDate, when present,
            // replaces the computed begin.
            var timeRange = GetReportTimeRange(meta, services, scopeContext, program, restrictToTopScope, rowAssetType.Token == "Scope", parameters.GetDate("startDate"));

            // A missing duration or interval falls back to the type's default, 0 or the zero
            // TimeInterval value.
            var columnStrategy = new DateColumnStrategy(localizer, parameters.GetInt("duration") ?? default(int), parameters.GetTimeInterval("interval") ?? default(TimeInterval), timeRange);

            // project is passed as the primary scope context for the cards.
            return QueryResults(meta, services, milestoneService, rowTeam, scopeContext, timeRange, columnStrategy, userSettings.ByCount,
                rowAssetType, project, program, epic, epicOwner, showClosedTimeboxes, showClosedProjects);
        }
    }
}
