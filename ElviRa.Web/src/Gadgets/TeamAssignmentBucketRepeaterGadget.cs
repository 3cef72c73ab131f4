/*
 * Builds the team assignment page's list of team buckets and the header above them. The team list
 * is queried once with the iteration, not-closed and scope filters, sorted by name, and cached in
 * a field for ChildItems. QueryForBuckets loads the teams for a given set of oids using the
 * selection and filters that TeamAssignmentBucketGadget.ModifyBucketQuery adds, and
 * BucketGadgetType names that gadget as the bucket type. The header reads a mapped view of the
 * primary scope and shows a link to it, its open and scheduled estimates, and a progress bar
 * across the scope's dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets {

    [Settings(typeof(StubSettings))]
    public class TeamAssignmentBucketRepeaterGadget : BucketRepeaterGadget {
        /// <summary>
        /// Mapped view of the primary scope used only for the repeater's header.
        /// </summary>
        [AssetType("Scope")]
        class Scope {
            [Oid]
            public Oid Oid { get; set; }
            [AttributeDefinition("Name")]
            public string Name { get; set; }
            [AttributeDefinition("IsInactive")]
            public bool IsInactive { get; set; }
            [AttributeDefinition("BeginDate")]
            public DB.DateTime BeginDate { get; set; }
            [AttributeDefinition("EndDate")]
            public DB.DateTime EndDate { get; set; }
            /// <summary>
            /// Rollups walk the scope and all its live descendants; TotalScheduledEstimate below
            /// covers only this scope's own workitems.
            /// </summary>
            [AttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].Workitems:PrimaryWorkitem[AssetState!=\"Dead\"].ClosedEstimate.@Sum")]
            public double? TotalClosedEstimate { get; set; }
            /// <summary>
            /// This open-estimate rollup feeds both the header's Total Open Estimate text and the
            /// progress bar's open value.
            /// </summary>
            [AttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].Workitems:PrimaryWorkitem[AssetState!=\"Dead\"].OpenEstimate.@Sum")]
            public double? TotalOpenEstimate { get; set; }
            [AttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].Workitems:PrimaryWorkitem[AssetState!=\"Dead\"].Estimate.@Sum")]
            public double? TotalEstimateRollup { get; set; }
            /// <summary>
            /// These sums are nullable: the header text turns null into 0.00, while the progress
            /// bar is given the null as is.
            /// </summary>
            [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\"].Estimate.@Sum")]
            public double? TotalScheduledEstimate { get; set; }
        }

        /// <summary>
        /// Null until Teams is first read, then holds the team query result for the life of the
        /// gadget.
        /// </summary>
        private AssetList _resultAssets;

        private readonly ITextLinkBuilder _textLinkBuilder; 
        private readonly IMappingBuilder _query;
        private readonly ITimeProvider _time;

        /// <summary>
        /// The mapping builder loads the Scope header view, and the time provider supplies the
        /// current time for the progress bar.
        /// </summary>
        public TeamAssignmentBucketRepeaterGadget(ITextLinkBuilder textLinkBuilder, IMappingBuilder query, ITimeProvider time) {
            _textLinkBuilder = textLinkBuilder;
            _query = query;
            _time = time;
        }

        private IAssetType TeamType {
            get { return Helper.ToAssetType("Team"); }
        }

        private IAttributeDefinition TeamName {
            get { return TeamType.GetAttributeDefinition("Name"); }
        }
        
        private IAttributeDefinition TeamAssetState {
            get { return TeamType.GetAttributeDefinition("AssetState"); }
        }

        protected override AssetList ChildItems() {
            return Teams;
        }

        /// <summary>
        /// Teams are queried once per gadget instance and reused.
        /// </summary>
        private AssetList Teams {
            get { return _resultAssets ?? (_resultAssets = GetTeams()); }
        }

        /// <summary>
        /// Only AssetState is selected here; the attributes the buckets read come from
        /// QueryForBuckets instead.
        /// </summary>
        private AssetList GetTeams() {
            IQuery2 teamQuery = new Query2(TeamType);
            teamQuery.Selection.Add(TeamAssetState);

            // Team list is restricted by the iteration filter, hides closed teams and limits to
            // the scope before sorting by name.
            ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentPage_Iteration(FilterMeta).ModifyQuery(teamQuery);
            ApplicatorManager.Planning_Setup_TeamList_Default_NotClosed(FilterMeta).ModifyQuery(teamQuery);
			ApplicatorManager.Planning_Setup_TeamList_Default_Scope(FilterMeta).ModifyQuery(teamQuery);
            
            teamQuery.OrderBy = teamQuery.OrderBy.MajorSort(TeamName, Order.Ascending);

            var result = DataRetriever.Retrieve(teamQuery);
            return result.Assets;
        }

        protected override IRenderable CreateSummary() {
            // Loaded from the primary scope context token on every call to CreateSummary, not
            // cached like the team list.
            var scope = _query.For<Scope>().Retrieve(ContextManager.PrimaryScopeContextToken);

            TitleBar bar = new TitleBar(GadgetPath);
            V1ControlRenderer scopeLink = CreateScopeLink(scope);
            var sectionEstimate = CreateEstimateSection(scope);
            bar.Add(scopeLink);
            // Non-breaking spaces around the bar keep the link and the estimates apart in the
            // title bar.
            bar.Add("&nbsp;|&nbsp;");
            bar.Add(sectionEstimate);

            var progressSection = CreateProgressSection(scope);
            // The progress section goes on the right of the title bar; the link and estimates stay
            // on the left.
            bar.AddRight(progressSection);
            return bar;
        }

        private V1ControlRenderer CreateScopeLink(Scope scope) {
            var iterationLink = _textLinkBuilder.CreateReadOnlyControl(scope.Oid, scope.Name, scope.IsInactive);
            return new V1Container {iterationLink};
        }

        private V1Container CreateProgressSection(Scope scope) {
            // Passed as text to the goal progress bar.
            const double goal = 0.52;
            // Arguments in order are begin date, current time, end date, closed estimate, open
            // estimate, goal text and localized title.
            IRenderable progressBar = new ProgressBarWithGoal((DateTime?)scope.BeginDate, _time.LocalNow, (DateTime?)scope.EndDate, scope.TotalClosedEstimate, scope.TotalOpenEstimate, goal.ToString(), Localizer.Resolve("ScheduleBucket'ProgressBarTitle"));
            string none = Localizer.Resolve("None");
            // A scope with no begin or end date shows the localized "None" text in that place.
            string beginDate = scope.BeginDate.IsNull ? none : scope.BeginDate.ToString();
            // The end date uses a different ToString overload from the begin date.
            string endDate = scope.EndDate.IsNull ? none : scope.EndDate.ToString(-1);


            var progressSection = new V1Container();
            progressSection.AddControl(beginDate, progressBar, endDate);
            return progressSection;
        }

        private V1Container CreateEstimateSection(Scope scope) {
            var estimateSection = new V1Container{
                new V1Span{ Localizer.Resolve("Label'Total Open Estimate") },
                new V1Span("estimate"){ string.Format("{0:0.00}", scope.TotalOpenEstimate.GetValueOrDefault()) },
                new V1Span("separator"){ "/" },
                new V1Span{ Localizer.Resolve("Label'Scheduled Estimate") },
                new V1Span("estimate"){ string.Format("{0:0.00}", scope.TotalScheduledEstimate.GetValueOrDefault()) }
            };

            return estimateSection;
        }

        protected override Type BucketGadgetType {
            get { return typeof(TeamAssignmentBucketGadget); }
        }

        /// <summary>
        /// Uses the bucket gadget's shared selection so the preloaded assets carry every attribute
        /// the buckets read.
        /// </summary>
        protected override AssetList QueryForBuckets(IEnumerable<Oid> bucketOids) {
            IQuery2 query = new Query2(TeamType);
            // The oids are copied into a list before the filter takes them, so the sequence is
            // enumerated only once here.
            query.Filter.Include(TeamType.IDAttribute, bucketOids.ToList());
            // Adding the bucket gadget's selection here lets each bucket use its preloaded asset
            // instead of running its own team query.
            TeamAssignmentBucketGadget.ModifyBucketQuery(query, FilterMeta);

            return DataRetriever.Retrieve(query).Assets;
        }

        /// <summary>
        /// Reports Team as the asset type, the same type used for the team list and the bucket
        /// query.
        /// </summary>
        protected override IAssetType AssetType() {
            return TeamType;
        }

        protected override IRenderable CreateActionMenu() {
            // The menu button type comes from the CreateActionMenuButtonType member; the menu uses
            // this gadget's script site.
            return new FluffyActionMenu(ScriptSite) { MenuButtonType = CreateActionMenuButtonType };
        }
    }
}
