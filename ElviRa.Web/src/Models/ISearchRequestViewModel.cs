/*
 * Search request whose text and asset type are fixed, while the show filter, ordering and tag can
 * change.
 */
using ElviRa.Search;

namespace ElviRa.Web.Models
{
    public interface ISearchRequestViewModel
    {
        string SearchText { get; }
        SearchRequestAssetType Type { get; }
        SearchRequestShow ShowItems { get; set; }
        bool NewestFirst { get; set; }
        string Tag { get; set; }
    }
}
