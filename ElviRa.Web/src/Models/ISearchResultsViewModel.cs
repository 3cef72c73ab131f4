/*
 * Whether to show results, and the text used when they are not shown.
 */
namespace ElviRa.Web.Models
{
    public interface ISearchResultsViewModel
    {
        bool DisplayResults { get; }
        string DoNotDisplayResultsText { get; }
    }
}
