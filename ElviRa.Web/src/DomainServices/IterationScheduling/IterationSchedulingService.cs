/*
 * Serves an iteration-scheduling view. It keeps per-member and per team-and-timebox settings in a
 * config repository, reads timebox summary and planning figures through the mapping builder or
 * through raw Query2 retrievals, and moves open workitems into another timebox or team. Planned
 * figures are read as of one day after the later of the timebox's begin date and its create date,
 * and that same moment decides whether a timebox counts as locked. Targets come from a stored
 * manual value if it is positive, then from a team velocity scaled to the timebox length, then
 * from the timebox's own target estimate. A team token of "-" is treated as no team in the queries
 * and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.DocumentStorage;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;
using static ElviRa.Utility.Extensions.StringExtensions;
using ElviRa.Web.Config;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.IterationScheduling;
using SummaryInfo = ElviRa.Web.Models.IterationScheduling.SummaryInfo;

namespace ElviRa.Web.DomainServices.IterationScheduling
{
    public class IterationSchedulingService : IIterationSchedulingService
    {
        /// <summary>
        /// Realm under which every config entry of this service is stored, both the personal
        /// ShowClosed flag and the global team/timebox configs.
        /// </summary>
        private const string ConfigTypeRealm = "IterationScheduling";

        private readonly IContextManager _contextManager;
        private readonly IConfigRepository _configRepository;
        private readonly IUrlHelper _urlHelper;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IMappingBuilder _mappingBuilder;
        private readonly IServices _services;
        private readonly IGetBucketListService _bucketListService;
        private readonly ITimeProvider _time;

        public IterationSchedulingService(
            IContextManager contextManager,
            IConfigRepository configRepository,
            IUrlHelper urlHelper,
            IUserSettingsService userSettingsService,
            IMappingBuilder mappingBuilder,
            IServices services,
            IGetBucketListService bucketListService,
            ITimeProvider time)
        {
            _contextManager = contextManager;
            _configRepository = configRepository;
            _urlHelper = urlHelper;
            _userSettingsService = userSettingsService;
            _mappingBuilder = mappingBuilder;
            _services = services;
            _bucketListService = bucketListService;
            _time = time;
        }

        /// <summary>
        /// Per-member flag keyed by the current member context's key; an entry that was never
        /// stored reads as false, and the setter persists at once.
        /// </summary>
        public bool ShowClosed
        {
            get
            {
                return _configRepository.RetrievePersonal<bool?>((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "ShowClosed").GetValueOrDefault();
            }
            set
            {
                _configRepository.StorePersonal((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "ShowClosed", value);
            }
        }

        /// <summary>
        /// The key is the timebox token followed directly by the team token, with no separator, so
        /// a null team gives a key of the timebox token alone while "-" gives the timebox token
        /// plus "-". A missing entry yields a fresh config whose ManualTarget is 0.
        /// </summary>
        public TeamTimeboxConfig GetTeamTimeboxConfig(string team, string timebox)
        {
            return _configRepository.RetrieveGlobal<TeamTimeboxConfig>(ConfigTypeRealm, timebox + team) ?? new TeamTimeboxConfig();
        }

        public void StoreTeamTimeboxConfig(string team, string timebox, TeamTimeboxConfig teamTimeboxConfig)
        {
            _configRepository.StoreGlobal(ConfigTypeRealm, timebox + team, teamTimeboxConfig);
        }

        /// <summary>
        /// Returns 0 when no manual target was stored.
        /// </summary>
        public double GetTarget(string team, string timebox)
        {
            return GetTeamTimeboxConfig(team, timebox).ManualTarget;
        }

        /// <summary>
        /// Order of precedence: the stored manual target if it is above 0, then the team velocity
        /// target, then the timebox's target estimate, then 0. Example: no manual target, and a
        /// team velocity of 10 per 14 days over a 7-day timebox gives 5.
        /// </summary>
        public double GetTargetEstimate(string teamOidToken, string timeboxOidToken,
            DateTime timeboxBeginDate, DateTime timeboxEndDate, double? timeboxTargetEstimate)
        {
            // A null team is looked up under the "-" key.
            var manualTarget = GetTeamTimeboxConfig(teamOidToken ?? "-", timeboxOidToken)
                ?.ManualTarget ?? 0;

            var teamTarget = GetTeamTarget(teamOidToken, timeboxBeginDate, timeboxEndDate);

            var target = teamTarget ?? timeboxTargetEstimate ?? 0;

            return manualTarget > 0 ? manualTarget : target;
        }

        /// <summary>
        /// Loads the existing config or a new one, overwrites only the manual target, and writes it
        /// back under the same timebox+team key.
        /// </summary>
        public void SetTarget(double target, string timebox, string team = null)
        {
            var teamTimeboxConfig = GetTeamTimeboxConfig(team, timebox);
            teamTimeboxConfig.ManualTarget = target;
            StoreTeamTimeboxConfig(team, timebox, teamTimeboxConfig);
        }

        /// <summary>
        /// Shape of the JSON kept in global config. Older entries hold the target as a string under
        /// "manualTarget"; the setter-only legacy property converts it on deserialization. Because
        /// it has no getter it is never serialized, so the next store writes only "manualTarget2".
        /// </summary>
        public class TeamTimeboxConfig
        {
            [JsonProperty("manualTarget")]
            public string ManualTargetLegacy
            {
                set
                {
                    ManualTarget = ParseLegacySerializedTarget(value);
                }
            }

            [JsonProperty("manualTarget2")]
            public double ManualTarget { get; set; }

            /// <summary>
            /// A comma counts as the decimal separator only when no dot is present: "2,5" becomes
            /// "2.5" and parses to 2.5. "1.234,5" keeps its comma, which the Float style does not
            /// allow, so parsing fails and the result is 0. A null input also gives 0.
            /// </summary>
            private static double ParseLegacySerializedTarget(string target)
            {
                var manualTarget = 0.0;

                if (target != null)
                {
                    if (!target.Contains(".") && target.Contains(","))
                    {
                        target = target.Replace(',', '.');
                    }

                    double.TryParse(target, NumberStyles.Float, CultureInfo.InvariantCulture, out manualTarget);
                }

                return manualTarget;
            }
        }

        /// <summary>
        /// Loads one timebox within the current scope, filtered to the team; "-" becomes an empty
        /// team filter. It is closed when its asset state is Closed, and its hover link targets the
        /// Iteration controller's Hover action with the timebox id.
        /// </summary>
        public BucketViewModel GetBucket(string timebox, string team)
        {
            var bucketDto = _mappingBuilder.For<BucketDto>()
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .WithFilterContext("$Team", team == "-" ? "" : team)
                .Retrieve(timebox);

            return new BucketViewModel
            {
                OidToken = bucketDto.OidToken,
                Title = bucketDto.Name,
                HoverLink = _urlHelper.Action("Hover", "Iteration", new {id = timebox}),
                BeginDate = bucketDto.BeginDate,
                EndDate = bucketDto.EndDate,
                IsClosed = bucketDto.AssetState.Equals(AssetState.Closed)
            };
        }

        /// <summary>
        /// A null dto gives a null summary. The lock moment is one day after the later of the begin
        /// date and the create date. Example: begun on day 10 and created on day 12, it locks on
        /// day 13. Once that moment is before the provider's local now, the timebox is locked.
        /// </summary>
        private SummaryInfo CreateSummaryInfo(BucketDto bucketDto, bool currentIteration)
        {
            if (bucketDto == null)
            {
                return null;
            }

            var time = bucketDto.BeginDate.AddDays(1);
            if (time < bucketDto.CreateDate)
            {
                time = bucketDto.CreateDate.AddDays(1);
            }

            var summaryInfo = new SummaryInfo(bucketDto.OidToken) { IsCurrent = currentIteration, IsLocked = time < _time.LocalNow };

            // Pairings are added only for values that are present, so an empty bucket gets no
            // entries.
            if (bucketDto.BacklogEstimate.HasValue)
            {
                summaryInfo.AddPairing(bucketDto.BacklogEstimate.Value, "Label'Estimate");
            }

            if (bucketDto.Completed.HasValue)
            {
                summaryInfo.AddPairing(bucketDto.Completed.Value, "Completed");
            }

            return summaryInfo;
        }

        /// <summary>
        /// Makes two reads of the same timebox: its present state (AsOf DB.Null), which supplies
        /// Completed, and a snapshot at the lock moment, which supplies Planned.
        /// </summary>
        public SummaryInfo GetSummaryBits(string oid, string team, bool isCurrent = false)
        {
            var bucketDto = _mappingBuilder.For<BucketDto>()
                .WithFilterContext("$ScopeContext", this._contextManager.ScopeContext)
                .WithFilterContext("$Team", team == "-" ? null : team)
                .AsOf(DB.Null)
                .Retrieve(oid);

            var summaryInfo = CreateSummaryInfo(bucketDto, isCurrent);
            // Taking the later date plus one day reproduces the lock moment of CreateSummaryInfo,
            // so Planned is the backlog estimate as it stood when the timebox locked.
            var backLogTime = bucketDto.CreateDate > bucketDto.BeginDate
                ? bucketDto.CreateDate
                : bucketDto.BeginDate;

            var bucketDtoWithPlanning = _mappingBuilder.For<BucketDto>()
                .WithFilterContext("$ScopeContext", this._contextManager.ScopeContext)
                .WithFilterContext("$Team", team == "-" ? null : team)
                .AsOf(backLogTime.AddDays(1))
                .Retrieve(oid);
            // These assignments overwrite whatever pairings set, including with null when the
            // value is missing.
            summaryInfo.Planned = bucketDtoWithPlanning.BacklogEstimate;
            summaryInfo.Completed = bucketDto.Completed;
            return summaryInfo;
        }

        /// <summary>
        /// Picks, among the given timebox tokens, one whose state code is ACTV, taking the first
        /// after ordering by EndDate. The filter lambda adds one OR'd ID clause per token. An empty
        /// input, or no active match, returns an empty string.
        /// </summary>
        public string GetCurrentIterationFromList(IEnumerable<string> oids)
        {
            if (oids.Count() == 0)
            {
                return string.Empty;
            }

            return _mappingBuilder.For<TimeboxOid>()
                .Where("State.Code", "ACTV")
                .Where(filter => 
                    oids.ForEach(token =>
                        filter.OrWhere("ID", Helper.ToOid(token))))
                .OrderBy("EndDate")
                .Retrieve()
                .Select(dto => dto.OidToken)
                .DefaultIfEmpty(string.Empty)
                .First();
        }

        /// <summary>
        /// Runs one two-query GetSummaryBits per token and flags only the token equal to
        /// currentTimebox as current.
        /// </summary>
        public IList<SummaryInfo> GetSummaryBits(IEnumerable<string> oids, string team, string currentTimebox)
        {
            return oids.Select(x => this.GetSummaryBits(x, team, x == currentTimebox)).ToList();
        }

        /// <summary>
        /// Items matched by SuperMeAndUp against the workitem are moved only if they sit in the
        /// workitem's own timebox and team and are not closed; matches elsewhere stay where they
        /// are. The returned list holds the moved items with their new values.
        /// </summary>
        public IList<IterationSchedulingWorkitem> TransferAssetToTimeboxAndTeam(
            string workitemOidToken, string targetTimeboxOidToken, string targetTeamOidToken)
        {
            var workitem = _mappingBuilder.For<IterationSchedulingWorkitem>().Retrieve(workitemOidToken);

            var childAssets = _mappingBuilder.For<IterationSchedulingWorkitem>()
                .Where("SuperMeAndUp", workitemOidToken)
                .Where("Timebox", workitem.Timebox)
                .Where("Team", workitem.Team)
                .WhereNotClosed()
                .Retrieve();

            SaveWorkitems(childAssets, targetTimeboxOidToken, targetTeamOidToken);
            return childAssets;
        }

        /// <summary>
        /// Same selection as the team variant without the team condition; each item's team is left
        /// unchanged.
        /// </summary>
        public IList<IterationSchedulingWorkitem> TransferAssetToTimebox(string workitemOidToken, string targetTimebox)
        {
            var workitem = _mappingBuilder.For<IterationSchedulingWorkitem>().Retrieve(workitemOidToken);

            var childAssets = _mappingBuilder.For<IterationSchedulingWorkitem>()
                .Where("SuperMeAndUp", workitemOidToken)
                .Where("Timebox", workitem.Timebox)
                .WhereNotClosed()
                .Retrieve();

            SaveWorkitems(childAssets, targetTimebox);

            return childAssets;
        }

        /// <summary>
        /// A null timebox leaves each item's timebox as is, and a null or "-" team leaves its team.
        /// Items are saved one at a time, so a failing save leaves the earlier items already saved.
        /// </summary>
        private static void SaveWorkitems(IEnumerable<IterationSchedulingWorkitem> workitems, string timebox, string team = null)
        {
            foreach (var workitem in workitems)
            {
                if (timebox != null) workitem.Timebox = timebox;
                if (team != null && team != "-") workitem.Team = team;

                workitem.Save();
            }
        }

        public IEnumerable<string> GetBucketList(string schedule, bool showClosed = false)
        {
            return _bucketListService.GetBucketList(schedule, showClosed);
        }

        /// <summary>
        /// Reads Schedule.Name for the schedule context. First throws if the query returns no
        /// asset.
        /// </summary>
        public string GetCurrentScheduleName()
        {
            var query = new Query2(_contextManager.ScheduleContext);

            var scheduleName = Helper.ToAttributeDefinition("Schedule.Name");
            query.Selection.Add(scheduleName);

            var result = _services.Retrieve(query);

            return result.Assets.First().GetAttributeValue(scheduleName).ToString();
        }

        /// <summary>
        /// Lists the open timeboxes of the schedule, ordered by begin date, then end date, then
        /// name, each with the oid tokens of its teams.
        /// </summary>
        public IEnumerable<TimeboxWithTeamsData> GetTimeboxsAndTeamsList(string schedule)
        {
            return _mappingBuilder.For<IterationWithTeams>()
                .Filter2Token("Timebox.Schedule=$Schedule")
                .WithFilterContext("$Schedule", schedule)
                .OrderBy("BeginDate")
                .OrderBy("EndDate")
                .OrderBy("Name")
                .WhereNotClosed()
                .Retrieve()
                    .Select(dto => new TimeboxWithTeamsData {
                        oidToken = dto.OidToken,
                        teams = dto.Teams.Select(team => team.OidToken).ToList() });
        }

        /// <summary>
        /// A timebox of "NULL", in any case, returns only the four keys planned, target, locked and
        /// closed, all null. Otherwise it runs two queries: present values, and a snapshot at the
        /// lock moment.
        /// </summary>
        public IDictionary<string, double?> GetPlanningStats(string timebox, string team = null)
        {
            if(timebox.EqualsIgnoringCase("NULL"))
            {
                var summaryStats = new Dictionary<string, double?>
                {
                    { "planned", null },
                    { "target", null },
                    { "locked", null },
                    { "closed", null }
                };

                return summaryStats;
            }

            var timeboxType = Helper.ToAssetType("Timebox");

            var query = new Query2(Helper.ToOid(timebox)) { IsHistorical = false };

            // ByCount chooses between counting and summing the estimates of the closed, non-dead
            // primary workitems in the team and scope, which gives "completed".
            var estimateAttribute = _userSettingsService.ByCount
                ? timeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;AssetState!=\"Dead\";EffectiveAssetState='Closed'].@Count")
                : timeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeContext;AssetState!=\"Dead\";EffectiveAssetState='Closed'].Estimate.@Sum");

            var targetEstimateAttribute = timeboxType.GetAttributeDefinition("TargetEstimate");
            var stateAttribute = timeboxType.GetAttributeDefinition("State.Code");
            var beginDateAttribute = timeboxType.GetAttributeDefinition("BeginDate");
            var endDateAttribute = timeboxType.GetAttributeDefinition("EndDate");
            var createDateAttribute = timeboxType.GetAttributeDefinition("CreateDate");

            query.Selection.Add(new[] { estimateAttribute, targetEstimateAttribute, stateAttribute, beginDateAttribute, endDateAttribute, createDateAttribute });

            query.FilterContext.Add("$ScopeContext", _contextManager.ScopeContext);
            // The $Team context is added only for a real team token.
            if (team != null && team != "-")
            {
                query.FilterContext.Add("$Team", Helper.ToOid(team));
            }

            var timeboxDataResponse = _services.Retrieve(query);

            var iterationAsset = timeboxDataResponse.GetOnlyAsset();
            var iterationStartDate = new DB.DateTime(iterationAsset.GetAttributeValue(beginDateAttribute));
            var iterationEndDate = new DB.DateTime(iterationAsset.GetAttributeValue(endDateAttribute));

            var actualEstimate = iterationAsset.GetAttributeValueOrDefault(targetEstimateAttribute, 0.0);
            var actualCreateDate = new DB.DateTime(iterationAsset.GetAttributeValue(createDateAttribute));

            var completed = iterationAsset.GetAttributeValueOrDefault(estimateAttribute, 0.0);
            bool isClosed = iterationAsset.GetAttributeValue(stateAttribute).ToString() == "CLSD";

            // Same lock-moment rule as CreateSummaryInfo.
            var momentForBacklogCalculation = iterationStartDate.ToDateTime().AddDays(1);

            if (momentForBacklogCalculation < actualCreateDate.ToDateTime())
            {
                momentForBacklogCalculation = actualCreateDate.ToDateTime().AddDays(1);
            }

            var plannedQuery = new Query2(Helper.ToOid(timebox));
            // Planned covers every non-dead primary workitem whether closed or not, counted or
            // summed according to the same setting.
            var plannedEstimateAttribute = _userSettingsService.ByCount
                ? timeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team;Scope=$ScopeContext].@Count")
                : timeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team;Scope=$ScopeContext].Estimate.@Sum");

            plannedQuery.MomentSlice = momentForBacklogCalculation;
            plannedQuery.Selection.Add(plannedEstimateAttribute);

            if (team != null && team != "-")
            {
                plannedQuery.FilterContext.Add("$Team", Helper.ToOid(team));
            }
            plannedQuery.FilterContext.Add("$ScopeContext", _contextManager.ScopeContext);

            var plannedTimePeriodResponse = _services.Retrieve(plannedQuery);

            var iterationAsOfAsset = plannedTimePeriodResponse.GetOnlyAsset();
            // Rounded to two decimals; a missing value gives 0.
            var planedEstimate = Math.Round(iterationAsOfAsset.GetAttributeValueOrDefault(plannedEstimateAttribute, 0.0), 2);

            // Target is the team velocity figure, else the timebox's TargetEstimate (0 if absent).
            // The manual target is reported under its own key and is not applied here.
            var teamTargetCalculated = GetTeamTarget(team, iterationStartDate.ToDateTime(), iterationEndDate.ToDateTime());
            var manualTarget = GetTeamTimeboxConfig(team, timebox)?.ManualTarget;

            var resultTimeboxMetrics = new Dictionary<string, double?>
            {
                { "planned", planedEstimate },
                { "target", teamTargetCalculated ?? actualEstimate },
                { "manualTarget", manualTarget },
                { "completed", completed },
                { "locked", momentForBacklogCalculation < this._time.LocalNow ? 1.0 : 0.0 },
                { "closed", isClosed ? 1.0 : 0.0 }  
            };
            return resultTimeboxMetrics;
        }

        /// <summary>
        /// Scales the team's target velocity to the timebox length in whole days (TimeSpan.Days
        /// drops partial days). Example: 20 per 14-day period over a 10-day timebox gives round(20
        /// × 10 / 14, 2) = 14.29. Returns null for null, "-", "NULL" or the null-oid token, and
        /// when either the period or the value is not positive.
        /// </summary>
        private double? GetTeamTarget(string team, DateTime timeboxBeginDate, DateTime timeboxEndDate)
        {
            double? targetEstimate = null;
            if (team != null && team != "-" && team != "NULL" && team != Oid.Null.Token)
            {
                var teamType = Helper.ToAssetType("Team");

                var teamQuery = new Query2(Helper.ToOid(team)) { IsHistorical = false };

                var teamDurationAttribute = teamType.GetAttributeDefinition("TargetVelocityPeriod");
                var teamValueAttribute = teamType.GetAttributeDefinition("TargetVelocityValue");

                teamQuery.Selection.Add(teamDurationAttribute);
                teamQuery.Selection.Add(teamValueAttribute);

                var teamDataResponse = _services.Retrieve(teamQuery);

                var teamAsset = teamDataResponse.GetOnlyAsset();
                var velocityValue = teamAsset.GetAttributeValueOrDefault(teamValueAttribute, 0.0);
                var velocityDuration = teamAsset.GetAttributeValueOrDefault(teamDurationAttribute, new Duration(0, Duration.Unit.Days));
                var specifiedTimePeriod = (timeboxEndDate - timeboxBeginDate).Days;

                if (velocityDuration.Days > 0 && velocityValue > 0)
                {
                    targetEstimate = Math.Round(velocityValue * (specifiedTimePeriod / (double)velocityDuration.Days), 2);
                }
            }
            return targetEstimate;
        }
    }
}
