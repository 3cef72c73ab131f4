#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_pager.cshtml")]
    public class _Views_Shared__pager_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
#line hidden

        public _Views_Shared__pager_cshtml()
        {
        }
        public override void Execute()
        {

var start = (int)ViewData["start"];
var total = (int)ViewData["total"];
var size = (int)ViewData["size"];
var callback = (string)ViewData["callback"];

bool isFirstPage = start == 0;

int pageCount = (total/size) + ((total % size) != 0 ? 1 : 0);
int currPage = start + 1;
int currEnd = ((start + size) > total ? total : (start + size));
int prevPos = start - size;
int nextPos = start + size;
int currGroup = ((start/size) + 1);
int lastPos = (total % size)==0 ? total-size : total-(total%size);
bool isLastPage = ((start + size) >= total);

int prevPage = isFirstPage ? currGroup : currGroup - 1;
int nextPage = isLastPage ? currGroup : currGroup + 1;

var uniqueId = unique();

string firstInfo = f(l("Pager'Page'First"), new object[] { currPage, currEnd, total, 1, pageCount });
string prevInfo = f(l("Pager'Page'Prev"), new object[] { currPage, currEnd, total, prevPage, pageCount });
string nextInfo = f(l("Pager'Page'Next"), new object[] { currPage, currEnd, total, nextPage, pageCount });
string lastInfo = f(l("Pager'Page'Last"), new object[] { currPage, currEnd, total, pageCount, pageCount });
string currInfo = f(l("Pager'Viewing"), new object[] { currPage, currEnd, total, currGroup, pageCount });


WriteLiteral("\r\n\r\n\r\n\t<div");

WriteLiteral(" class=\"pager buttoncontainer\"");

WriteAttribute("id", Tuple.Create(" id=\"", 1545), Tuple.Create("\"", 1558)
, Tuple.Create(Tuple.Create("", 1550), Tuple.Create<System.Object, System.Int32>(uniqueId
, 1550), false)
);

WriteLiteral(">\r\n\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteAttribute("class", Tuple.Create(" class=\"", 1587), Tuple.Create("\"", 1655)
, Tuple.Create(Tuple.Create("", 1595), Tuple.Create("standAlone", 1595), true)
, Tuple.Create(Tuple.Create(" ", 1605), Tuple.Create("iconButton", 1606), true)
, Tuple.Create(Tuple.Create(" ", 1616), Tuple.Create("first", 1617), true)
, Tuple.Create(Tuple.Create(" ", 1622), Tuple.Create<System.Object, System.Int32>((true==isFirstPage ? "disabled" : null)
, 1623), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 1656), Tuple.Create("\"", 1678)
, Tuple.Create(Tuple.Create("", 1664), Tuple.Create<System.Object, System.Int32>(firstInfo
, 1664), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 37 "..\..\Views\Shared\_pager.cshtml"
       Write(Html.Partial("_icon", new IconModel("right-arrow-filled-to-end", firstInfo) {Rotate = "180"}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</button>\r\n\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteAttribute("class", Tuple.Create(" class=\"", 1825), Tuple.Create("\"", 1892)
, Tuple.Create(Tuple.Create("", 1833), Tuple.Create("standAlone", 1833), true)
, Tuple.Create(Tuple.Create(" ", 1843), Tuple.Create("iconButton", 1844), true)
, Tuple.Create(Tuple.Create(" ", 1854), Tuple.Create("prev", 1855), true)
, Tuple.Create(Tuple.Create(" ", 1859), Tuple.Create<System.Object, System.Int32>((true==isFirstPage ? "disabled" : null)
, 1860), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 1893), Tuple.Create("\"", 1918)
, Tuple.Create(Tuple.Create("", 1901), Tuple.Create<System.Object, System.Int32>(prevInfo
, 1901), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 40 "..\..\Views\Shared\_pager.cshtml"
       Write(Html.Partial("_icon", new IconModel("right-arrow-filled", prevInfo) {Rotate = "180"}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</button>\r\n\r\n\t\t<label>");

            
            #line 43 "..\..\Views\Shared\_pager.cshtml"
         Write(currInfo);

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteAttribute("class", Tuple.Create(" class=\"", 2095), Tuple.Create("\"", 2161)
, Tuple.Create(Tuple.Create("", 2103), Tuple.Create("standAlone", 2103), true)
, Tuple.Create(Tuple.Create(" ", 2113), Tuple.Create("iconButton", 2114), true)
, Tuple.Create(Tuple.Create(" ", 2124), Tuple.Create("next", 2125), true)
, Tuple.Create(Tuple.Create(" ", 2129), Tuple.Create<System.Object, System.Int32>((true==isLastPage ? "disabled" : null)
, 2130), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 2162), Tuple.Create("\"", 2183)
, Tuple.Create(Tuple.Create("", 2170), Tuple.Create<System.Object, System.Int32>(nextInfo
, 2170), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 45 "..\..\Views\Shared\_pager.cshtml"
       Write(Html.Partial("_icon", new IconModel("right-arrow-filled", nextInfo)));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</button>\r\n\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteAttribute("class", Tuple.Create(" class=\"", 2303), Tuple.Create("\"", 2369)
, Tuple.Create(Tuple.Create("", 2311), Tuple.Create("standAlone", 2311), true)
, Tuple.Create(Tuple.Create(" ", 2321), Tuple.Create("iconButton", 2322), true)
, Tuple.Create(Tuple.Create(" ", 2332), Tuple.Create("last", 2333), true)
, Tuple.Create(Tuple.Create(" ", 2337), Tuple.Create<System.Object, System.Int32>((true==isLastPage ? "disabled" : null)
, 2338), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 2370), Tuple.Create("\"", 2391)
, Tuple.Create(Tuple.Create("", 2378), Tuple.Create<System.Object, System.Int32>(lastInfo
, 2378), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 48 "..\..\Views\Shared\_pager.cshtml"
       Write(Html.Partial("_icon", new IconModel("right-arrow-filled-to-end", lastInfo)));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</button>\r\n\t</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n");

            
            #line 53 "..\..\Views\Shared\_pager.cshtml"
 if (!isFirstPage) {
	

WriteLiteral("\t\t");

WriteLiteral("$(\'#");

            
            #line 54 "..\..\Views\Shared\_pager.cshtml"
           Write(uniqueId);

            
            #line default
            #line hidden
WriteLiteral(" .first\').on(\'click\', ");

            
            #line 54 "..\..\Views\Shared\_pager.cshtml"
                                    Write(callback);

            
            #line default
            #line hidden
WriteLiteral(".bind(this, 0));\r\n");

WriteLiteral("\t\t");

WriteLiteral("$(\'#");

            
            #line 55 "..\..\Views\Shared\_pager.cshtml"
           Write(uniqueId);

            
            #line default
            #line hidden
WriteLiteral(" .prev\').on(\'click\', ");

            
            #line 55 "..\..\Views\Shared\_pager.cshtml"
                                   Write(callback);

            
            #line default
            #line hidden
WriteLiteral(".bind(this, ");

            
            #line 55 "..\..\Views\Shared\_pager.cshtml"
                                                 Write(prevPos);

            
            #line default
            #line hidden
WriteLiteral("));\r\n");

            
            #line 56 "..\..\Views\Shared\_pager.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 58 "..\..\Views\Shared\_pager.cshtml"
if(!isLastPage)  {
	

WriteLiteral("\t\t");

WriteLiteral("$(\'#");

            
            #line 59 "..\..\Views\Shared\_pager.cshtml"
           Write(uniqueId);

            
            #line default
            #line hidden
WriteLiteral(" .next\').on(\'click\', ");

            
            #line 59 "..\..\Views\Shared\_pager.cshtml"
                                   Write(callback);

            
            #line default
            #line hidden
WriteLiteral(".bind(this, ");

            
            #line 59 "..\..\Views\Shared\_pager.cshtml"
                                                 Write(nextPos);

            
            #line default
            #line hidden
WriteLiteral("));\r\n");

WriteLiteral("\t\t");

WriteLiteral("$(\'#");

            
            #line 60 "..\..\Views\Shared\_pager.cshtml"
           Write(uniqueId);

            
            #line default
            #line hidden
WriteLiteral(" .last\').on(\'click\', ");

            
            #line 60 "..\..\Views\Shared\_pager.cshtml"
                                   Write(callback);

            
            #line default
            #line hidden
WriteLiteral(".bind(this, ");

            
            #line 60 "..\..\Views\Shared\_pager.cshtml"
                                                 Write(lastPos);

            
            #line default
            #line hidden
WriteLiteral("));\r\n");

            
            #line 61 "..\..\Views\Shared\_pager.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("</script>");

        }
    }
}
#pragma warning restore 1591
