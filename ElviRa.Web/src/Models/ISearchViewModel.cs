/*
 * Pairs a search request view model with its results view model.
 */
namespace ElviRa.Web.Models
{
    public interface ISearchViewModel
    {
        ISearchRequestViewModel SearchRequestViewModel { get; }
        ISearchResultsViewModel SearchResultsViewModel { get; }
    }
}
