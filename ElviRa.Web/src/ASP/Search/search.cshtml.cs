namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using ElviRa;
    using ElviRa.Web;
    using ElviRa.Web.Models.UI;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Search/search.cshtml")]
    public class _Views_Search_search_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.UI.QuickSearchResults>
    {
        public _Views_Search_search_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 1 "..\..\Views\Search\search.cshtml"
   
		foreach (string assetTypeToken in Model.AssetTypeTokens) {
			if (Model.AssetLinksByAssetTypeToken.ContainsKey(assetTypeToken)) {
				IEnumerable<AssetLink> assetLinks = Model.AssetLinksByAssetTypeToken[assetTypeToken];
				
            
            #line default
            #line hidden
            
            #line 6 "..\..\Views\Search\search.cshtml"
Write(Html.Partial("_quick_search_result_group", new QuickSearchResultGroup { Type = assetTypeToken, Count = Model.AssetCountByType[assetTypeToken], Term = Model.SearchTerm }));

            
            #line default
            #line hidden
            
            #line 6 "..\..\Views\Search\search.cshtml"
                                                                                                                                                                            
				
				foreach (AssetLink assetLink in assetLinks) {
					
            
            #line default
            #line hidden
            
            #line 9 "..\..\Views\Search\search.cshtml"
                Write( assetLink.AssetType == "TeamRoom" || assetLink.AssetType == "PlanningRoom" ? Html.Partial("_quick_search_result_room", assetLink)
                                        : assetLink.AssetType == "Member" ? Html.Partial("_quick_search_result_member", assetLink)
                                        : (object)Html.Partial("_quick_search_result_base_asset", assetLink) )

            
            #line default
            #line hidden
            
            #line 10 "..\..\Views\Search\search.cshtml"
                                                                          ;

            
            #line default
            #line hidden
            
            #line 10 "..\..\Views\Search\search.cshtml"
                                                                                                                                                      
				}
				
			}
		}
	

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
