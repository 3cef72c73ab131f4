#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.WebPages;
    using ElviRa.Web;
    
    #line 1 "..\..\Views\Shared\_Search.cshtml"
    using ElviRa.Web.Controllers;
    
    #line default
    #line hidden
    
    #line 1 "..\..\Views\Shared\_Search.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\_Search.cshtml"
    using ElviRa.Web.Visibility;
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\_Search.cshtml"
    
    #line default
    #line hidden

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_Search.cshtml")]
    public class _Views_Shared__Search_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public override void Execute()
        {


WriteLiteral("\r\n");

#line 6 "..\..\Views\Shared\_Search.cshtml"
 
    var advancedSearchDeletedUrl = (string)ViewData["AdvancedSearchDeletedUrl"];
    var advancedSearchUrl = (string)ViewData["AdvancedSearchUrl"];
 

WriteLiteral("\r\n<div");

WriteLiteral(" id=\"search-container\"");

WriteLiteral(">\r\n");

#line 11 "..\..\Views\Shared\_Search.cshtml"
     if (VisibilityExtensions.IsFeatureVisible("AdvancedSearch")) {

#line default
#line hidden

WriteLiteral("\t<div");

WriteLiteral(" class=\"flex items-center justify-between\"");

WriteLiteral(">\r\n\t\t<a\r\n\t\t\tclass=\"top-search__advanced\"\r\n\t\t\ttitle=\"");

#line 14 "..\..\Views\Shared\_Search.cshtml"
             Write(l("Button`Advanced"));

#line default
#line hidden

WriteLiteral("\"\r\n\t\t\thref=\"");

#line 15 "..\..\Views\Shared\_Search.cshtml"
             Write(advancedSearchUrl);

#line default
#line hidden

WriteLiteral("\"\r\n\t\t>\r\n");

WriteLiteral("\t\t\t");

#line 17 "..\..\Views\Shared\_Search.cshtml"
       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("zoom-in", l("Button`Advanced"))));

#line default
#line hidden

WriteLiteral(" ");

#line 17 "..\..\Views\Shared\_Search.cshtml"
                                                                                                          Write(l("Button`Advanced"));

#line default
#line hidden

WriteLiteral("\r\n\t\t</a>\r\n\t\t<a\r\n\t\t\tclass=\"top-search__deleted\"\r\n\t\t\ttitle=\"");

#line 20 "..\..\Views\Shared\_Search.cshtml"
             Write(l("Button`Advanced`Deleted"));

#line default
#line hidden

WriteLiteral("\"\r\n\t\t\thref=\"");

#line 21 "..\..\Views\Shared\_Search.cshtml"
             Write(advancedSearchDeletedUrl);

#line default
#line hidden

WriteLiteral("\"\r\n\t\t\ttarget=\"_blank\"\r\n\t\t>\r\n");

WriteLiteral("\t\t\t");

#line 24 "..\..\Views\Shared\_Search.cshtml"
       Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("recycle-icon", l("Button`Advanced`Deleted"))));

#line default
#line hidden

WriteLiteral(" ");

#line 24 "..\..\Views\Shared\_Search.cshtml"
                                                                                                                     Write(l("Button`Advanced`Deleted"));

#line default
#line hidden

WriteLiteral("\r\n\t\t</a>\r\n\t</div>\r\n");

#line 26 "..\..\Views\Shared\_Search.cshtml"
	 }

#line default
#line hidden

WriteLiteral("\t<div");

WriteLiteral(" id=\"top-search\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"top-search__search\"");

WriteLiteral(" data-action=\"");

#line 28 "..\..\Views\Shared\_Search.cshtml"
                                                                            Write(Url.Action("Advanced", "Search"));

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral(" data-method=\"get\"");

WriteLiteral(" data-target=\"_blank\"");

WriteLiteral(">\r\n\t\t\t<input\r\n\t\t\t\tdata-trackingid=\"global-quick-search\"\r\n\t\t\t\tclass=\"search__input\"\r\n\t\t\t\tname=\"q\"\r\n\t\t\t\tid=\"search-box\"\r\n\t\t\t\tplaceholder=\"");

#line 34 "..\..\Views\Shared\_Search.cshtml"
                       Write(l("Title`Search"));

#line default
#line hidden

WriteLiteral("\"\r\n\t\t\t>\r\n");

WriteLiteral("\t\t\t");

#line 36 "..\..\Views\Shared\_Search.cshtml"
       Write(Html.Partial("_css-icon", "loading"));

#line default
#line hidden

WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" id=\"quick-search-list\"");

WriteLiteral("></div>\r\n</div>\r\n\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function() {\r\n\t\tV1.Uses('JALVERIA.Loc');\r\n\r\n\t\tvar $form = $('#top-search .top-search__search').formify();\r\n\t\tvar appendTo = $('<div></div>').attr(\"id\", \"quick-search-list\");\r\n\t\t$(\"body\").append(appendTo);\r\n\r\n\t\tvar $searchBox = $form.find('#search-box');\r\n\t\t$searchBox.lookup({\r\n\t\t\tsearchUrl: \'");

#line 53 "..\..\Views\Shared\_Search.cshtml"
                  Write(Url.Action("search", "search"));

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\tdataType: \'html\',\r\n\t\t\tparams: { accept: \'html\' },\r\n\t\t\ttrapEnterAndEscape: ");

#line 56 "..\..\Views\Shared\_Search.cshtml"
                         Write(json(Edition));

#line default
#line hidden

WriteLiteral(" === \"team\",\r\n\r\n\t\t\tselected: function(result, event) {\r\n\t\t\t\tconst href = $(result).attr(\"href\");\r\n\t\t\t\tif ($(result).hasClass(\"advanced-search-link\")) {\r\n\t\t\t\t\twindow.location = $(result).attr(\"href\");\r\n\t\t\t\t} else {\r\n\t\t\t\t\t$(result).trigger(\'click.open-by-name\');\r\n\t\t\t\t}\r\n\t\t\t\tevent.preventDefault();\r\n\t\t\t},\r\n\r\n\t\t\tnoResult: function() { return JALVERIA.Loc.Resolve(\"Title\'No Results To Display\"); },\r\n\r\n\t\t\tposition: {\r\n\t\t\t\tmy: \"left top\",\r\n\t\t\t\tat: \"left bottom\",\r\n\t\t\t\tof: $(\'#quick-search-list\'),\r\n\t\t\t\tcollision: \"fit none\"\r\n\t\t\t},\r\n\r\n\t\t\twrapWithAnchor: false,\r\n\t\t\tappendTo: \"#quick-search-list\"\r\n\t\t}).off(\'blur\')\r\n\r\n\t\tfunction addInstructions() {\r\n\t\t\t$(\'#quick-search-list\')\r\n\t\t\t\t.prepend($(\'<span>");

#line 79 "..\..\Views\Shared\_Search.cshtml"
                           Write(l("AssetLookup'Options'Sidebar'Instructions"));

#line default
#line hidden

WriteLiteral("</span>\')\r\n\t\t\t\t\t.attr(\'id\', \'instructions\'));\r\n\t\t\tvar top = $form.position().top;\r\n\t\t\tvar left = $form.position().left;\r\n\t\t\t$(\'#instructions\').css({ left: left + \'px\' });\r\n\t\t\t$(\'#instructions\').css({ top: top + \'px\' });\r\n\t\t}\r\n\r\n\t\t$searchBox.blur(function() {\r\n\t\t\t$(\'#quick-search-list\').find(\'#instructions\').remove();\r\n\t\t\t$form.removeClass(\'focused\');\r\n\t\t});\r\n\r\n\t\t$searchBox.focus(function() {\r\n\t\t\t$form.addClass(\'focused\');\r\n\t\t\tif (!($searchBox.val().length > 2)) {\r\n\t\t\t\taddInstructions();\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t\t$searchBox.keyup(function() {\r\n\t\t\tif (!($searchBox.val().length > 2)) {\r\n\t\t\t\tif ($(\'#quick-search-list\').find(\'#instructions\').length == 0) {\r\n\t\t\t\t\taddInstructions();\r\n\t\t\t\t}\r\n\t\t\t} else {\r\n\t\t\t\t$(\'#quick-search-list\').find(\'#instructions\').remove();\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t\t$(\'#search-container\')\r\n\t\t\t.find(\'.top-search__advanced\')\r\n\t\t\t.mousedown(function(e) {\r\n\t\t\t\t$form.submit();\r\n\t\t\t\te.preventDefault();\r\n\t\t\t});\r\n\t\t$(\'#search-box\').focus();\r\n\t});\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
