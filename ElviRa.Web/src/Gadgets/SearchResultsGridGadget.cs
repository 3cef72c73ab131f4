/*
 * Applies the SearchText and show request parameters to the grid's query, adding the find text,
 * default ordering and a searchable-from filter, and makes the grid non-collapsible.
 */
using System;
using ElviRa.Search;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Gadgets
{
    public class SearchResultsGridGadget : GridGadget {
        protected override void ApplyFindTextToQuery(IQuery2 query) {
            string findText = (string)Parameters["SearchText"];
            // The parse ignores case, but it throws if "show" is missing or is not a
            // SearchRequestShow name.
            var requestShow = (SearchRequestShow)Enum.Parse(typeof(SearchRequestShow), (string)Parameters["show"], true);
            var queryHelper = Locator.Resolve<ISearchQueryBuilder>();
            // A find text of "*" skips the text filter, so every item matching the show filter is
            // listed.
            if (findText != "*") {
                queryHelper.ApplyFind(query, findText);
            }
            queryHelper.ApplyDefaultOrderBy(query);
            query.Filter2.FromToken(new SearchableFromFilter(requestShow), query.AssetType);
        }

        protected override bool Collapsible
        {
            get { return false; }
        }
    }
}
