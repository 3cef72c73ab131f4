/*
 * Serves the dependency board with one column per timebox of the scopes' schedules. Execute
 * follows the same steps as the date-based board: it parses the parameters, resolves the scope
 * context, checks the team filter and computes the time range. It then lets TimeboxColumnStrategy
 * build the columns for the shared QueryResults. No start date is passed, so the range comes from
 * schedule or project dates alone.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Milestones;
using ElviRa.Web.Reports.DependencyBoard.Card;
using ElviRa.Web.Reports.DependencyBoard.Column;
using System.Collections.Generic;
using System.Linq;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// First Position: Scope, or Team (Primary workitems are bound to Team only)
    /// Second Position: Sprint/Timebox column headers 
    /// </summary>
    public class DependencyBoardScheduleQuery : ADependencyBoardQuery
    {
        public const string Name = "DependencyBoardSchedule";
        public const string Description = "Provides data required to chart dependencies between epics and workitems";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly IUserSettingsService userSettings;
        private readonly IMilestoneService milestoneService;

        /// <summary>
        /// Same row and filter parameters as the date board, without the start date, duration and
        /// interval ones, merged by name with ScopeParameterList.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
        {
            new ReportQueryParameter("team", false), // t_actiive
            new ReportQueryParameter("epic", false), // e_active
            new ReportQueryParameter("epicOwner", false), // e_active
            new ReportQueryParameter("rowAssetType", "Team"), // t_dependent
            new ReportQueryParameter("showClosedTimeboxes", "true"),
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public DependencyBoardScheduleQuery(IMetaModel meta,
            IDataRetriever services,
            IScopeContextResolver scopeResolver,
            IUserSettingsService userSettings,
            IMilestoneService milestoneService) : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.userSettings = userSettings;
            this.milestoneService = milestoneService;
        }

        /// <summary>
        /// The time range is computed before TimeboxColumnStrategy is built because the strategy
        /// takes it as input.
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
            var showClosedProjects = parameters.GetBool("showClosedProjects") ?? false;
            var team = parameters.GetOid(meta, "team");
            var epic = parameters.GetOid(meta, "epic");
            var epicOwner = parameters.GetOid(meta, "epicOwner");

            Oid rowTeam = null;
            // A missing or null team passes through unchanged. A given team is kept only if it has
            // workitems in a scope of the context; otherwise rowTeam stays null, as if no team
            // were given.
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
                    IsHistorical = false
                };
                teamQuery.Filter.Include(teamAssetType.GetAttributeDefinition("Workitems.Scope"), scopeContext);
                teamQuery.Filter.Include(teamID, team);
                var teamQr = services.Retrieve(teamQuery);
                if (teamQr.Assets.Count > 0)
                {
                    rowTeam = team;
                }
            }

            // Only a project given without a schedule or a program narrows the project range to
            // that one scope.
            var restrictToTopScope = schedule.IsNull && program.IsNull
                                         ? project
                                         : Oid.Null;
            // With no begin date passed, scope rows can take the schedule's own span whenever the
            // scopes have a schedule.
            var timeRange = GetReportTimeRange(meta, services, scopeContext, program, restrictToTopScope, rowAssetType.Token == "Scope");

            // The column strategy gets showClosedTimeboxes too, so the columns and the cards
            // follow the same setting.
            var columnStrategy = new TimeboxColumnStrategy(meta, services, scopeContext, showClosedTimeboxes, timeRange);

            return QueryResults(meta, services, milestoneService, rowTeam, scopeContext, timeRange, columnStrategy, userSettings.ByCount,
                rowAssetType, project, program, epic, epicOwner, showClosedTimeboxes, showClosedProjects);
        }
    }
}
