/*
 * Main dependency graph node: type, name, number, scope, colour, estimate, and blocking and
 * jeopardy flags, with timebox dates as long values rather than DateTime.
 */
namespace ElviRa.Web.Models.Visualization.Dependencies
{
    public interface IDependencyGraphNode
    {
        string OidToken { get; set; }
        string AssetType { get; set; }        
        string name { get; set; }
        string number { get; set; }
        long TimeboxBeginDateLong { get; }
        long TimeboxEndDateLong { get; }
        bool HasBlockingIssues { get; }
        double? estimate { get; }
        bool InJeopardy { get; }
        string Scope { get; }
        string color { get; }
    }
}
