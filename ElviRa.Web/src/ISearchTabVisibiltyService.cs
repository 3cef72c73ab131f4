/*
 * Lists the search asset types that are visible.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface ISearchTabVisibiltyService
{
    IEnumerable<SearchRequestAssetType> VisibleSearchRequestAssetTypes { get; }
}
