/*
 * An internal flag for showing results, with the text to use when they are not shown.
 */
namespace ElviRa.Web.Models
{
    class SearchResultsViewModel : ISearchResultsViewModel
    {
        public bool DisplayResults { get; set; }

        public string DoNotDisplayResultsText { get; set; }
    }
}
