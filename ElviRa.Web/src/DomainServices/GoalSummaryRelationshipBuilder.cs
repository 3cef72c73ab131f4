/*
 * Builds the relations panel for a goal from one counts record fetched by oid token, with the
 * record's Scope as the ambit for every visibility check. Alongside the relations, it copies the
 * current goal style setting from the injected manager. It also fills two work-item relations that
 * differ only in which counts they add together and which grid they use.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class GoalSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;
        private readonly IGoalStyleSettingManager _goalStyleInfo;

        public GoalSummaryRelationshipBuilder(IDatabase database, IGoalStyleSettingManager goalStyleInfo)
        {
            _database = database;
            _goalStyleInfo = goalStyleInfo;
        }

        public GoalRelationsViewModel Create(string oidToken)
        {
            var counts = GoalRelationCounts(oidToken);
            var ambit = new ScopeAmbit(counts.Scope);

            // GoalStyle is read from the setting manager on every Create call. Both work-item
            // entries share the Goal.Workitems visibility and the primary work-item count, but
            // each adds a different second count. For example, with 2 themes, 3 epics and 5
            // primary work items, Workitems gets 2 + 5 = 7 and WorkitemsEpicsAndPrimaryWorkitems
            // gets 3 + 5 = 8.
            return new GoalRelationsViewModel
            {
                GoalStyle = _goalStyleInfo.GoalStyleSetting,
                TargetInProject = new RelationViewModel
                {
                    Name = "TargetInProject",
                    Label = "AttributeDefinition'TargetedBy'Goal",
                    GridProfilePath = "/Widgets/MVRs/GoalMVR/GoalTargetedBy",
                    IsVisible = "Goal.TargetedBy".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.TargetInProjectCount
                },
                Workitems = new RelationViewModel
                {
                    Name = "Workitems",
                    Label = "AttributeDefinition'Workitems'Goal",
                    GridProfilePath = "/Widgets/MVRs/GoalMVR/GoalWorkitems",
                    IsVisible = "Goal.Workitems".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.WorkitemsThemesCount + counts.WorkitemsPrimaryworkitemsCount
                },
                WorkitemsEpicsAndPrimaryWorkitems = new RelationViewModel
                {
                    Name = "Workitems",
                    Label = "AttributeDefinition'Workitems'Goal",
                    GridProfilePath = "/Widgets/MVRs/GoalMVR/GoalWorkitemsEpicsAndPrimaryWorkitems",
                    IsVisible = "Goal.Workitems".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.WorkitemsEpicsCount + counts.WorkitemsPrimaryworkitemsCount
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = "Goal.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = "Goal.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// The lookup goes through FindByIdIncludingDeleted, and Create reads Scope and every count
        /// from this one result.
        /// </summary>
        public GoalCounts GoalRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<GoalCounts>(oidToken);
        }
    }
}
