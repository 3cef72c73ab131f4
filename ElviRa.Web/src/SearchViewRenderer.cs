/*
 * Builds the search page body: a one-cell layout table that holds either the search gadget or a
 * prompt text. The gadget path, search text, item count and optional newest-first sort come from
 * the request view model. A requested tag is saved into the search tags filter first.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ServiceLocator = ElviRa.ServiceLocator.Locator;
using Newtonsoft.Json;

namespace ElviRa.Web
{
    public class SearchViewRenderer : ISearchViewRenderer
    {
        public IRenderable Build(ISearchViewModel model)
        {
            return CreateSearchResults(model);
        }

        private static IRenderable CreateSearchResults(ISearchViewModel model)
        {
            GridTable table = new GridTable("layoutbody");
            // The cell's mode string becomes "content" or "noresults", which is presumably its CSS
            // class, following whether results are shown.
            string mode = model.SearchResultsViewModel.DisplayResults 
                                  ? "content" 
                                  : "noresults";
            GridCell cell = table.NewRowInDefaultBody("content").NewCell(mode);
            IRenderable displayControl = model.SearchResultsViewModel.DisplayResults
                ? CreateSearchResultsContent(model.SearchRequestViewModel)
                : new V1Span("prompt"){model.SearchResultsViewModel.DoNotDisplayResultsText};
            cell.AddControl(displayControl);

            return table;
        }

        private static IRenderable CreateSearchResultsContent(ISearchRequestViewModel requestViewModel)
        {
            try
            {
                 // be sure to match this with the JS load method on the search page, and the suggestion processing for the mainsearch.
                var p = new GadgetParameters { 
                    ["gadget"] = string.Format("Widgets/Lists/Popups/Search/{0}", requestViewModel.Type),
                    ["SearchText"] = requestViewModel.SearchText,
                    ["show"] = requestViewModel.ShowItems.ToString(),
                    ["Sort"] = ( requestViewModel.NewestFirst ) ? new Dictionary<string, string> {
                      { "MajorSort", "ChangeDate" }, 
                      { "SortOrder", "Descending" }
                    } : null
                };

                if(requestViewModel.Tag != null)
                {
                    var filteringInfo = ServiceLocator.Locator.Resolve<IFilterMeta>();
                    var tags = filteringInfo.GetResolver(@"Lists/Popups/Search/AllItems/Filter/Tags");
                    // The single tag is stored as a one-element JSON array, so "ui" is saved as
                    // ["ui"].
                    tags.SaveValue(JsonConvert.SerializeObject(new[]{requestViewModel.Tag}));
                }
                return p.Gadget;
            }
            catch (UnknownGadgetPath exc)
            {
                // An unknown gadget path means this asset type has no search gadget; the original
                // exception is kept as the inner exception.
                throw new UnsupportedSearchAssetType(requestViewModel.Type, exc);
            }
        }
    }

    internal class UnsupportedSearchAssetType : Exception
    {
        public UnsupportedSearchAssetType(SearchRequestAssetType type, Exception inner) : base("Unsupported Search AssetType: " + type.ToString(), inner) { }
    }
}
