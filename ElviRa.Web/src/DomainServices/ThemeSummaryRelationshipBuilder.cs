/*
 * Builds the view model for a theme's relations panel. One database lookup by oid token loads the
 * theme's relation counts and scope. Each of the seven relation entries then gets a fixed name,
 * label key and grid profile path, a count from that lookup, and a visibility flag checked against
 * an attribute definition in the theme's scope. The goal style comes from the settings manager.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Both dependencies come from the constructor and Create only reads them, so one instance can
    /// build models for many themes.
    /// </summary>
    public class ThemeSummaryRelationshipBuilder
    {
        
        private readonly IDatabase _database;
        private readonly IGoalStyleSettingManager _goalStyleInfo;

        public ThemeSummaryRelationshipBuilder(IDatabase database, IGoalStyleSettingManager goalStyleInfo)
        {
            _database = database;
            _goalStyleInfo = goalStyleInfo;
        }

        public ThemeRelationsViewModel Create(string oidToken)
        {
            var themeCounts = ThemeRelationCounts(oidToken);
            // Visibility of every entry below is judged in the theme's own scope, taken from the
            // same counts record as the counts.
            var ambit = new ScopeAmbit(themeCounts.Scope);
            // Only Links and Attachments set ShowAlways to true; the other five entries leave it
            // at its default.
            return new ThemeRelationsViewModel{
                GoalStyle  = _goalStyleInfo.GoalStyleSetting,
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = "Test.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = "Test.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.AttachmentsCount,
                    ShowAlways = true
                },
                ChildThemes = new RelationViewModel
                {
                    Name = "ChildThemes",
                    Label = "AttributeDefinition'Children:Theme'Theme",
                    GridProfilePath = "/Widgets/MVRs/ThemeMVR/ThemeChildrenTheme",
                    IsVisible = "Theme.Children:Theme".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.ChildThemesCount
                },
                Stories = new RelationViewModel
                {
                    Name = "ChildStories",
                    Label = "AttributeDefinition'Children:Story'Theme",
                    GridProfilePath = "/Widgets/MVRs/ThemeMVR/ThemeChildrenStory",
                    IsVisible = "Theme.Children:Story".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.StoriesCount
                },
                Defects = new RelationViewModel
                {
                    Name = "ChildDefects",
                    Label = "AttributeDefinition'Children:Defect'Theme",
                    GridProfilePath = "/Widgets/MVRs/ThemeMVR/ThemeChildrenDefect",
                    IsVisible = "Theme.Children:Defect".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.DefectsCount
                }, 
                TestSets = new RelationViewModel
                {
                    Name = "ChildTestSets",
                    Label = "AttributeDefinition'Children:TestSet'Theme",
                    GridProfilePath = "/Widgets/MVRs/ThemeMVR/ThemeChildrenTestSet",
                    IsVisible = "Theme.Children:TestSet".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.TestSetsCount
                },
                Goals = new RelationViewModel
                {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'Theme",
                    GridProfilePath = "/Widgets/MVRs/ThemeMVR/ThemeGoals",
                    IsVisible = "Theme.Goals".ToAttributeDefinition().IsVisible(ambit),
                    Count = themeCounts.GoalsCount
                }
            };
        }

        private ThemeCounts ThemeRelationCounts(string oidToken)
        {
            // Looks the counts record up through FindByIdIncludingDeleted with the token as id and
            // null as the second argument.
            return _database.FindByIdIncludingDeleted<ThemeCounts>(oidToken, null);
        }
    }
}
