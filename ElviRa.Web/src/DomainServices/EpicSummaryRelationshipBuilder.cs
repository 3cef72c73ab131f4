/*
 * Builds the relations panel for an epic details page. It loads the per-relation counts for the
 * epic in one lookup, then makes one RelationViewModel per relation with its grid profile, label
 * key, count and visibility. Visibility combines the scope-aware visibility of the matching Epic
 * attribute with the epic's template state, so template epics and regular epics show different
 * child lists. The same including-deleted lookup also supplies the delivery-progress model that
 * EpicModelBuilder passes on.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class EpicSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;
        /// <summary>
        /// Supplies the goal style setting, which is copied into the relations model.
        /// </summary>
        private readonly IGoalStyleSettingManager _goalStyleInfo;

        public EpicSummaryRelationshipBuilder(IDatabase database, IGoalStyleSettingManager goalStyleInfo)
        {
            _database = database;
            _goalStyleInfo = goalStyleInfo;
        }

        /// <summary>
        /// Reached through EpicModelBuilder.Relations. Every relation reads its count from the
        /// single EpicCounts object loaded here, so a new relation needs both a count on EpicCounts
        /// and an entry in the initializer.
        /// </summary>
        public EpicRelationsViewModel Create(string oidToken)
        {
            // The lookup includes deleted epics, so the panel still builds for a deleted epic.
            var counts = EpicRelationCounts(oidToken);
            // Visibility is judged in the epic's own scope. An attribute hidden in that scope
            // hides its relation even when its count is above zero.
            var ambit = new ScopeAmbit(counts.Scope);
            var assetState = counts.AssetState;
            // Only the Template state switches to the template lists. Every other AssetState value
            // uses the regular lists.
            var isTemplate = assetState == AssetState.Template;

            // Stories and TemplateStories share a name, a label and the Epic.Subs:Story attribute
            // but use different grids. isTemplate makes at most one of them visible. Epics and
            // TemplateEpics pair the same way on Epic.Subs:Epic. Defects and TestSets are hidden
            // for templates, and the remaining relations ignore template state. For example, a
            // template epic whose scope shows Epic.Subs:Story gets TemplateStories visible and
            // Stories hidden. Links and Attachments set ShowAlways. RequestsLinks has only a grid,
            // a visibility and a count.
            return new EpicRelationsViewModel
            {
                GoalStyle = _goalStyleInfo.GoalStyleSetting,
                BlockingIssues = new RelationViewModel
                {
                    Name = "BlockingIssues",
                    Label = "AttributeDefinition'BlockingIssues'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicBlockingIssues",
                    IsVisible = Helper.ToAttributeDefinition("Epic.BlockingIssues").IsVisible(ambit),
                    Count = counts.BlockingIssuesCount
                },
                Goals = new RelationViewModel
                {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicGoals",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Goals").IsVisible(ambit),
                    Count = counts.GoalsCount
                },
                Stories = new RelationViewModel
                {
                    Name = "Stories",
                    Label = "AttributeDefinition'Subs:Story'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicSubsStory",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:Story").IsVisible(ambit) && !isTemplate,
                    Count = counts.StoriesCount
                },
                TemplateStories = new RelationViewModel
                {
                    Name = "Stories",
                    Label = "AttributeDefinition'Subs:Story'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicTemplateSubsStory",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:Story").IsVisible(ambit) && isTemplate,
                    Count = counts.TemplateStoriesCount
                },
                TemplateEpics = new RelationViewModel
                {
                    Name = "Epics",
                    Label = "AttributeDefinition'Subs:Epic'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicTemplateSubsEpic",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:Epic").IsVisible(ambit) && isTemplate,
                    Count = counts.TemplateEpicsCount
                },
                Defects = new RelationViewModel
                {
                    Name = "Defects",
                    Label = "AttributeDefinition'Subs:Defect'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicSubsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:Defect").IsVisible(ambit) && !isTemplate,
                    Count = counts.DefectsCount
                },
                TestSets = new RelationViewModel
                {
                    Name = "TestSets",
                    Label = "AttributeDefinition'Subs:TestSet'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicSubsTestSet",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:TestSet").IsVisible(ambit) && !isTemplate,
                    Count = counts.TestSetsCount
                },
                Epics = new RelationViewModel
                {
                    Name = "Epics",
                    Label = "AttributeDefinition'Subs:Epic'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicSubsEpic",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Subs:Epic").IsVisible(ambit) && !isTemplate,
                    Count = counts.EpicsCount
                },
                UpstreamDependencies = new RelationViewModel
                {
                    Name = "UpstreamDependencies",
                    Label = "MVR$Dependencies",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicDependencies",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Dependencies").IsVisible(ambit),
                    Count = counts.UpstreamDependenciesCount
                },
                DownstreamDependencies = new RelationViewModel
                {
                    Name = "DownstreamDependencies",
                    Label = "MVR$Dependants",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicDependants",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Dependants").IsVisible(ambit),
                    Count = counts.DownstreamDependenciesCount
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemLinks",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Links").IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                RequestsLinks = new RelationViewModel
                {
                    GridProfilePath = "/Widgets/Lists/Details/EpicRequestsLinks",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Requests.Links").IsVisible(ambit),
                    Count = counts.RequestsLinksCount,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemAttachments",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Attachments").IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                },
                EpicTests = new RelationViewModel
                {
                    Name = "Epics",
                    Label = "AttributeDefinition'Children:Test'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicChildrenTest",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Children:Test").IsVisible(ambit),
                    Count = counts.EpicTestCount
                },
                EpicRequests = new RelationViewModel
                {
                    Name = "Requests",
                    Label = "Requests",
                    GridProfilePath = "/Widgets/Lists/Details/EpicRequests",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Requests").IsVisible(ambit),
                    Count = counts.EpicRequestCount
                },
                EpicSpurredRequests = new RelationViewModel
                {
                    Name = "SpurredRequests",
                    Label = "AttributeDefinition'Epic'SpurredRequests",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/EpicSpurredRequests",
                    IsVisible = Helper.ToAttributeDefinition("Epic.SpurredRequests").IsVisible(ambit),
                    Count = counts.EpicSpurredRequestCount
                },
                SplitToEpics = new RelationViewModel
                {
                    Name = "SplitToEpics",
                    Label = "AttributeDefinition'SplitTo'Epic",
                    GridProfilePath = "/Widgets/MVRs/EpicMVR/SplitToEpics",
                    IsVisible = Helper.ToAttributeDefinition("Epic.SplitTo").IsVisible(ambit),
                    Count = counts.SplitToEpicsCount
                }
            };
        }

        /// <summary>
        /// Returns the raw counts that Create maps into relations, including those of deleted
        /// epics.
        /// </summary>
        public EpicCounts EpicRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<EpicCounts>(oidToken);
        }
        
        /// <summary>
        /// Reads the delivery-progress model with the same including-deleted lookup.
        /// EpicModelBuilder returns it unchanged.
        /// </summary>
        public EpicDeliveryProgressViewModel EpicDeliveryProgressRelations(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<EpicDeliveryProgressViewModel>(oidToken);
        }
    }
}
