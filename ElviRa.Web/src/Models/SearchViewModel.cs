/*
 * An internal pairing of a search request model and a search results model.
 */
namespace ElviRa.Web.Models
{
    class SearchViewModel : ISearchViewModel
    {
        public ISearchRequestViewModel SearchRequestViewModel { get; set; }
        public ISearchResultsViewModel SearchResultsViewModel { get; set; }
    }
}
