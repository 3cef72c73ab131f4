/*
 * Builds the project (Scope) timeline: it loads the top-most matching scopes under the current
 * primary scope, turns each into a TimelineItem, and computes weekly velocity series for the
 * graph. RootProjects runs its query once and caches the result. Scopes, AllItemsAreReadOnly,
 * GetData with an empty root and both velocity series all read that one cached list. GetData with
 * an explicit root runs a fresh query each call. Each velocity series spreads a scope's total
 * evenly over the scope's date range and sums the shares week by week.
 */
using System.Collections.Generic;
using ElviRa.DocumentStorage;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Util;
using ElviRa.Web.Views;
using System;
using System.Linq;




namespace ElviRa.Web.DomainServices.Timeline
{
    public class ProjectTimelineData : TimelineData, IProjectTimelineData
    {
        private readonly IDatabase _database;
        private readonly IUrlResolver _urlResolver;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Only RootProjects assigns this field, and nothing here clears it, so the cached list
        /// lasts as long as the instance.
        /// </summary>
        private List<TimelineScopeModel> _rootProjects;

        
        public ProjectTimelineData(IDatabase database, IContextManager contextManager, IUrlResolver urlResolver, ILocalizer localizer, IConfigRepository configRepository)
            : base(contextManager, configRepository)
        {
            _database = database;
            _urlResolver = urlResolver;
            _localizer = localizer;
        }
        
        /// <summary>
        /// Uses the primary scope token as the root and the current scope label token as the
        /// program filter.
        /// </summary>
        public List<TimelineScopeModel> RootProjects => _rootProjects ?? (_rootProjects = GetProjects(ContextManager.PrimaryScopeContextToken, ContextManager.ScopeLabelContext.Token).ToList());

        /// <summary>
        /// Two graph series, each with an id, a localized label and its weekly points; each read of
        /// this property recomputes both point lists.
        /// </summary>
        public object GraphData => new object[]
        {
            new
            {
                id = "estimate",
                label = _localizer.Resolve("Timeline'Velocity'StoryEstimate"),
                data = StoryEstimateVelocityPoints,
            },
            new
            {
                id = "swag",
                label = _localizer.Resolve("Timeline'Velocity'Swag"),
                data = EpicSwagVelocityPoints,
            },

        };

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check for null.
        /// </summary>
        public override IEnumerable<EpicTimelineScope> GetTimelineScopeMarkers(string root = null) => null;

        /// <summary>
        /// All() is true on an empty list, so a timeline with no projects counts as read-only.
        /// </summary>
        public override bool AllItemsAreReadOnly => RootProjects.All(e => e.IsReadOnly);

        public override IEnumerable<string> Scopes => RootProjects.Select(x => x.OidToken);

        public override string FilterPanelGadgetPath => "//Gadgets/ProductPlanning/ProjectTimeline/FilterPanel";
        public override string ConfigPanelGadgetPath => "";

        /// <summary>
        /// Realm key that the base class uses to store personal config and the first-time-view
        /// flag.
        /// </summary>
        protected override string TypeRealm => "ProjectTimeline";

        /// <summary>
        /// Queries scopes below root that pass the state filter, the filter panel and WhereNotDead.
        /// It then keeps only matches that have no ancestor among the other matches. For example,
        /// if scope A and its child B both match, B's ParentList contains A's token, so only A is
        /// returned.
        /// </summary>
        private IEnumerable<TimelineScopeModel> GetProjects(string root, string program)
        {
            var foundProjectsTerminator = _database.FindAllFiltered<TimelineScopeModel>(mapping =>
                    {
                        mapping
                            .Filter2Token("Scope.ParentAndUp=$ParentScope")
                            .Filter2Token("Scope.AssetState!=$AssetState")
                            .WithFilterContext("$ParentScope", root)
                            .WithApplicator(FilterPanelGadgetPath)
                            .ApplyFindFilter(FilterPanelGadgetPath)
                            .WhereNotDead();
                        // The literal "NULL" skips the label filter; any other value, null
                        // included, adds it.
                        if (program != "NULL")
                        {
                            mapping.Filter2Token("Scope.ParentMeAndUp.ScopeLabels=$Program").WithFilterContext("$Program", program);
                        }
                    })
                .ToList();

            // This is a deferred query, so the Where below re-enumerates it for every project,
            // making the check quadratic in the number of matches; the returned sequence is itself
            // lazy.
            var resultsOids = foundProjectsTerminator.Select(result => result.OidToken);
            return foundProjectsTerminator.Where(project => !resultsOids.Any(result => project.ParentList.Contains(result)));
        }
        /// <summary>
        /// Project timelines offer no group-by choices.
        /// </summary>
        public IEnumerable<GroupByItem> GroupByAssets => new GroupByItem[] { };

        /// <summary>
        /// Treats null TotalDone or OpenEstimate as 0 for the progress bar. RankOrder is the ISO
        /// begin date followed by the oid token, so a string sort orders by begin date and breaks
        /// ties by token text. A null asset link becomes an empty string.
        /// </summary>
        private TimelineItem ToItem(TimelineScopeModel scope)
        {
            var progressBarComponent = new HtmlProgressBar(scope.TotalDone ?? 0, scope.OpenEstimate ?? 0, _localizer.Resolve("Timeline'Progress"));
            var scopeLink = RazorViewPage<object>.AssetLink(_urlResolver, scope.Title.Value.OidToken, scope.Title.Text, "value", scope.Title.Value.IsClosed, scope.Title.Value.IsDeleted);

            // Reading EffectiveEndDate for end can also write a default EndDate into a scope that
            // has none.
            return new TimelineItem
            {
                OidToken = scope.OidToken,
                SuperOidToken = scope.SuperOidToken,
                Name = scope.Name,
                start = scope.BeginDate,
                end = scope.EffectiveEndDate,
                HasBoundedDescendants = scope.BoundedChildrenCount > 0,
                ColorName = string.Empty,
                RankOrder = scope.BeginDate.ToIsoDateString() + scope.OidToken,
                Progress = progressBarComponent.Percent,
                ProgressCaption = progressBarComponent.Caption,
                AssetLink = scopeLink?.ToString() ?? string.Empty,
                Custom = new Dictionary<string, object>
                {
                    {"TargetSwag", scope.TargetSwag},
                },
                IsClosed = scope.Title.Value.IsClosed,
                Number = scope.Title.Text,
            };
        }

        /// <summary>
        /// A null, empty or whitespace root returns the cached root projects. Any other root is
        /// queried fresh with the current label context and is not cached.
        /// </summary>
        public override IEnumerable<TimelineItem> GetData(string root = null)
        {
            return string.IsNullOrWhiteSpace(root) ? RootProjects.Select(ToItem) : GetProjects(root, ContextManager.ScopeLabelContext.Token).Select(ToItem);
        }

        /// <summary>
        /// ToList hands CollectVelocityPoints its own copy of the cached list.
        /// </summary>
        public List<VelocityPoint> EpicSwagVelocityPoints => CollectVelocityPoints(RootProjects.ToList(), epic => epic.TotalSwag);
        public List<VelocityPoint> StoryEstimateVelocityPoints => CollectVelocityPoints(RootProjects.ToList(), epic => epic.TotalEstimate);

        /// <summary>
        /// Returns an empty list when there are no items or every value is null. Otherwise it walks
        /// whole weeks from the earliest begin date to the latest effective end, capped at one year
        /// after today. Each point is dated at the week's last day and holds the sum of every
        /// scope's prorated share for that week. For example, a scope spanning 70 days with a value
        /// of 10 gives 7 × 10 / 70 = 1 for a full week inside it.
        /// </summary>
        private List<VelocityPoint> CollectVelocityPoints(List<TimelineScopeModel> items, Func<TimelineScopeModel, double?> valueFunc)
        {
            if (!items.Any() || (items.TrueForAll(item => valueFunc(item) == null)))
            {
                return new List<VelocityPoint>();
            }

            var start = items.Min(x => x.BeginDate);
            var end = items.Max(x => x.EffectiveEndDate);
            var today = Global.Time.LocalNow.Date;
            var yearsOutDate = today.AddYears(1);
            // The cap keeps scopes with far-off or defaulted end dates from producing a long
            // series.
            end = end < yearsOutDate ? end : yearsOutDate;
            //add whole weeks because of math
            return GetWeeks(start, end).Select(startOfWeek =>
            {
                // Each point's window is [startOfWeek, startOfWeek + 7), which is 7 days of
                // overlap when fully inside a scope.
                var point = new VelocityPoint
                {
                    Date = startOfWeek.AddDays(6),
                    Value = items.Sum(scope => scope.PeriodValue(startOfWeek, startOfWeek.AddDays(7), valueFunc(scope))),
                };
                return point;
            }).ToList();
        }
    }
}
