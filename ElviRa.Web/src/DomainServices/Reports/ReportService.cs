/*
 * Supplies the scope dates, icons, help key and program board totals that report pages need. Data
 * comes from Query2 queries built against the meta model and run by IDataRetriever. Scope and team
 * filters are bound through query filter context variables such as $ScopeContext. GetScopeParams
 * merges the primary scope and every scope in the current scope context into one ReportScopeParams
 * object. GetProgramBoardTeamData returns estimate and swag totals by state for each team, plus a
 * "NULL" entry that totals the scopes with $Team bound to "NULL".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Meta;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices.Reports
{
    public class ReportService : IReportService
    {
        private readonly IDataRetriever _dataRetriever;
        private readonly IContextManager _contextManager;
        private readonly IMetaModel _metaModel;

        public ReportService(IDataRetriever dataRetriever, IContextManager contextManager, IMetaModel metaModel)
        {
            this._dataRetriever = dataRetriever;
            this._contextManager = contextManager;
            this._metaModel = metaModel;
        }

        /// <summary>
        /// Builds the primary scope range and the combined scope-context range from a single query.
        /// The query returns the scopes whose ID matches either the scope context or the primary
        /// scope context.
        /// </summary>
        public ReportScopeParams GetScopeParams()
        {
            const string scope = "Scope";
            var reportScopeParams = new ReportScopeParams();
            var scopeType = this._metaModel.GetAssetType(scope);
            // Counts a scope's children whose AssetState is not 'Dead'. Any count above zero marks
            // the result as having children.
            var followingChildren = scopeType.GetAttributeDefinition("Children[AssetState!='Dead'].@Count");
            var query = new Query2(scopeType);
            query.Selection.Add(scopeType.GetAttributeDefinition("BeginDate"));
            query.Selection.Add(scopeType.GetAttributeDefinition("EndDate"));
            query.Selection.Add(followingChildren);
            query.FilterContext.Add("$ScopeContext", this._contextManager.ScopeContext);
            query.FilterContext.Add("$PrimaryScopeContext", this._contextManager.PrimaryScopeContext);
            query.Filter2.FromToken("ID=$ScopeContext|ID=$PrimaryScopeContext", scopeType);
            var scopes = this._dataRetriever.Retrieve(query).Assets;
            // MaxValue and null are starting points for the running minimum and maximum. If no
            // returned scope is in the scope context, they reach SetScopeContext unchanged.
            var begin = DateTime.MaxValue;
            DateTime? end = null;
            foreach (var s in scopes)
            {
                var assetBegin = (DateTime)s.GetAttributeValue("BeginDate");
                var assetEnd = new DB.DateTime(s.GetAttributeValue("EndDate"));
                // A scope with no end date is treated as ending tomorrow, or at its begin date if
                // that is later. For example, a scope that began 10 days ago with no end is
                // treated as lasting 11 days.
                var assetEndValue = assetEnd.IsNull ?
                    this.MaxDate(this._metaModel.LocalNow.Date.AddDays(1), assetBegin) :
                    (DateTime)assetEnd;

                // One asset can match both checks below, so the primary scope also feeds the
                // context range when it is part of the scope context.
                if (s.Oid == this._contextManager.PrimaryScopeContext)
                {
                    reportScopeParams.SetPrimaryScope(assetBegin, assetEndValue);
                }

                // The context range covers the earliest begin and the latest end among the context
                // scopes. For example, scopes running days 0–14 and 7–28 give days 0–28, which is
                // 4 weeks.
                if (this._contextManager.ScopeContext.Contains(s.Oid))
                {
                    if (begin > assetBegin)
                    {
                        begin = assetBegin;
                    }
                    if (end == null || assetEndValue > end.Value)
                    {
                        end = assetEndValue;
                    }
                }

                if (s.GetAttributeValueOrDefault(followingChildren, 0.0) > 0)
                {
                    reportScopeParams.HasChildren();
                }
            }

            // This runs after the loop because the context range is only known once every scope
            // has been seen.
            reportScopeParams.SetScopeContext(begin, end);
            
            // Without a matching primary scope, the range runs from 91 days before now up to now,
            // which is a duration of 13 weeks.
            if (!reportScopeParams.IsPrimaryScopeSet)
            {
                // defaults are 13 weeks in the past and today
                reportScopeParams.SetPrimaryScope(this._metaModel.LocalNow.AddDays(-(13 * 7)), this._metaModel.LocalNow);
            }

            return reportScopeParams;
        }

        public IDictionary<string, string> GetSVGDefaults()
        {
            // Maps each icon name to the path the current skin resolves for it.
            var svgFileNames = new List<string> { "home", "chevron", "cancel", "close_icon_4px" };
            return svgFileNames.ToDictionary(svgName => svgName, svgName => Global.Skin.ResolveSvgImage(svgName));
        }

        /// <summary>
        /// Picks a help key in order of precedence: the menu query value, then the report value,
        /// then the route's controller, then an empty string. For example, "?menu=a&amp;report=b"
        /// gives "menu=a".
        /// </summary>
        public string ContextualHelpKey(HttpRequestBase request)
        {
            var menu = request.QueryString["menu"];
            if (!string.IsNullOrEmpty(menu))
            {
                return "menu=" + menu;
            }

            var report = request.QueryString["report"];
            if (!string.IsNullOrEmpty(report))
            {
                return "report=" + report;
            }

            var controller = request.RequestContext.RouteData.Values["controller"];
            if (controller != null)
            {
                return controller + ".mvc";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns one entry per team, keyed by its momentless Oid token. Each entry holds primary
        /// workitem estimate sums and epic swag sums for the Future, Active and Closed states,
        /// limited to the scope context. It also holds the team's target velocity and swag, with
        /// each period given in days. Missing values default to 0.
        /// </summary>
        public Dictionary<string, object> GetProgramBoardTeamData(OidCollection teams, OidCollection scopeContext)
        {
            var teamType = this._metaModel.GetAssetType("Team");
            var scope = this._metaModel.GetAssetType("Scope");
            var query = new Query2(teamType);
            query.FilterContext.Add("$Team", teams);
            query.FilterContext.Add("$ScopeContext", scopeContext);
            query.Filter2.FromToken("ID=$Team", teamType);

            // The $Team and $ScopeContext placeholders in these attribute paths take their values
            // from the FilterContext entries bound above.
            var futureEstimateInScope = teamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Future\"].Estimate.@Sum");
            var activeEstimateInScope = teamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Active\"].Estimate.@Sum");
            var closedEstimateInScope = teamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Closed\"].Estimate.@Sum");
            var futureSwagInScope = teamType.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Future\"].Swag.@Sum");
            var activeSwagInScope = teamType.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Active\"].Swag.@Sum");
            var closedSwagInScope = teamType.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Closed\"].Swag.@Sum");
            var velocityPeriod = teamType.GetAttributeDefinition("TargetVelocityPeriod");
            var velocityValue = teamType.GetAttributeDefinition("TargetVelocityValue");
            var swagPeriod = teamType.GetAttributeDefinition("TargetSwagPeriod");
            var swagValue = teamType.GetAttributeDefinition("TargetSwagValue");

            query.Selection.Add(futureEstimateInScope);
            query.Selection.Add(activeEstimateInScope);
            query.Selection.Add(closedEstimateInScope);

            query.Selection.Add(futureSwagInScope);
            query.Selection.Add(activeSwagInScope);
            query.Selection.Add(closedSwagInScope);

            query.Selection.Add(velocityPeriod);
            query.Selection.Add(velocityValue);
            query.Selection.Add(swagPeriod);
            query.Selection.Add(swagValue);
            var teamAssets = this._dataRetriever.Retrieve(query).Assets;
            var results = new Dictionary<string, object>();

            foreach (var asset in teamAssets)
            {
                // Dictionary.Add throws if two assets produce the same momentless token.
                results.Add(asset.Oid.Momentless.Token, new
                                                            {
                                                                FutureEstimate = asset.GetAttributeValueOrDefault(futureEstimateInScope, 0.0),
                                                                ActiveEstimate = asset.GetAttributeValueOrDefault(activeEstimateInScope, 0.0),
                                                                ClosedEstimate = asset.GetAttributeValueOrDefault(closedEstimateInScope, 0.0),
                                                                FutureSwag = asset.GetAttributeValueOrDefault(futureSwagInScope, 0.0),
                                                                ActiveSwag = asset.GetAttributeValueOrDefault(activeSwagInScope, 0.0),
                                                                ClosedSwag = asset.GetAttributeValueOrDefault(closedSwagInScope, 0.0),
                                                                VelocityPeriod = asset.GetAttributeValueOrDefault(velocityPeriod, new Duration(0)).Days,
                                                                VelocityValue = asset.GetAttributeValueOrDefault(velocityValue, 0.0),
                                                                SwagPeriod = asset.GetAttributeValueOrDefault(swagPeriod, new Duration(0)).Days,
                                                                SwagValue = asset.GetAttributeValueOrDefault(swagValue, 0.0)
                                                            });
            }

            var queryInScope = new Query2(scope);
            queryInScope.Filter2.FromToken("ID=$ScopeContext", scope);
            // The same six sums are computed on the scope type with $Team bound to "NULL". There
            // is one result row per scope in the context.
            queryInScope.FilterContext.Add("$Team", "NULL");
            queryInScope.FilterContext.Add("$ScopeContext", scopeContext);

            var futureEstimateInScopeNoTeam = scope.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Future\"].Estimate.@Sum");
            var activeEstimateInScopeNoTeam = scope.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Active\"].Estimate.@Sum");
            var closedEstimateInScopeNoTeam = scope.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Closed\"].Estimate.@Sum");
            var futureSwagInScopeNoTeam = scope.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Future\"].Swag.@Sum");
            var activeSwagInScopeNoTeam = scope.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Active\"].Swag.@Sum");
            var closedSwagInScopeNoTeam = scope.GetAttributeDefinition("Workitems:Epic[Team=$Team;Scope=$ScopeContext;EffectiveAssetState=\"Closed\"].Swag.@Sum");

            queryInScope.Selection.Add(futureEstimateInScopeNoTeam);
            queryInScope.Selection.Add(activeEstimateInScopeNoTeam);
            queryInScope.Selection.Add(closedEstimateInScopeNoTeam);

            queryInScope.Selection.Add(futureSwagInScopeNoTeam);
            queryInScope.Selection.Add(activeSwagInScopeNoTeam);
            queryInScope.Selection.Add(closedSwagInScopeNoTeam);

            var scopeAsset = this._dataRetriever.Retrieve(queryInScope).Assets;

            // The per-scope rows are added together into one "NULL" entry. Unlike the team
            // entries, it has no velocity or swag target fields.
            results.Add("NULL", new
            {
                FutureEstimate = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(futureEstimateInScopeNoTeam, 0.0)),
                ActiveEstimate = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(activeEstimateInScopeNoTeam, 0.0)),
                ClosedEstimate = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(closedEstimateInScopeNoTeam, 0.0)),
                FutureSwag = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(futureSwagInScopeNoTeam, 0.0)),
                ActiveSwag = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(activeSwagInScopeNoTeam, 0.0)),
                ClosedSwag = scopeAsset.Sum(x => x.GetAttributeValueOrDefault(closedSwagInScopeNoTeam, 0.0))
            });
            
            return results;
        }

        /// <summary>
        /// Returns the Oids of Schedule assets filtered by Include on ScheduledScopes with the
        /// given scope context.
        /// </summary>
        public List<Oid> GetSchedulesInContext(OidCollection scopeContext)
        {
            var schedule = this._metaModel.GetAssetType("Schedule");
            var query = new Query2(schedule);
            var scheduledScopes = schedule.GetAttributeDefinition("ScheduledScopes");
            query.Filter.Include(scheduledScopes, scopeContext);
            return this._dataRetriever.Retrieve(query).Assets.Select(asset => asset.Oid).ToList();
        }

        /// <summary>
        /// Returns the later of two dates; on a tie, b is returned, which has the same value.
        /// </summary>
        private DateTime MaxDate(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }
    }
}
