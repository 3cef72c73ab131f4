/*
 * An internal search request: text, asset type, which items to show, a newest-first flag and a
 * tag.
 */
using ElviRa.Search;

namespace ElviRa.Web.Models
{
    class SearchRequestViewModel : ISearchRequestViewModel
    {
        public string SearchText { get; set; }
        public SearchRequestAssetType Type { get; set; }
        public SearchRequestShow ShowItems { get; set; }
        public bool NewestFirst { get; set; }
        public string Tag { get; set; }
    }
}
