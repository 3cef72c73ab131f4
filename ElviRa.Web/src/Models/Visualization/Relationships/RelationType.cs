/*
 * Relation kinds for the relationship view, in plural group, singular item and hierarchy sets.
 * Values are implicit from 0 in declaration order, so inserting or reordering a member changes
 * every value after it.
 */
namespace ElviRa.Web.Models.Visualization.Relationships
{
    public enum RelationType
    {
        Root,
        Dependencies,
        Dependants,
        BlockingIssues,
        AffectedByDefects,
        AffectedPrimaryWorkitems,
        Ideas,
        Goals,
        Tests,
        Tasks,

        Dependency,
        Dependant,
        BlockingIssue,
        AffectedByDefect,
        Defect,
        Issue,
        Epic,
        Theme,
        Goal,
        Idea,
        Breakdown,
        Test,
        Task,
        AffectedPrimaryWorkitem,   
        BreakingDefect,
        Story,
        TestSet,
        Workitems,

        //hierarchy
        ParentTheme,
        ChildTheme,
        ParentEpic,
        ChildEpics,
        Requests,
        Issues
    }
}
