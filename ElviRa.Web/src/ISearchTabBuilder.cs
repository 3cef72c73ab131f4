/*
 * Builds the search menu tabs for the selected search asset type.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web;

public interface ISearchTabBuilder
{
    IEnumerable<MenuTab> GetTabs(SearchRequestAssetType selected);
}
