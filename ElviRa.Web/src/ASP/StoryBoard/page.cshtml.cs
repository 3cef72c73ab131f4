namespace ASP { using System; using JALVERIA=ElviRa.Web.Models; using ElviRa.Web.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/StoryBoard/page.cshtml")]
    public class _Views_StoryBoard_page_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_StoryBoard_page_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<div");

WriteLiteral(" class=\"filters-and-reports\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"filters\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
#line 7 "O:\Projects\ElviRa.Web\Views\StoryBoard\page.cshtml"
Write(RenderFilter("Planning/IterationCommon/Filter/Iteration"));

            
            #line default
            #line hidden

WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
#line 8 "O:\Projects\ElviRa.Web\Views\StoryBoard\page.cshtml"
Write(RenderFilter("Planning/IterationCommon/Filter/Team"));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n");

            
#line 12 "O:\Projects\ElviRa.Web\Views\StoryBoard\page.cshtml"
Write(RenderGadgetByProfilePath("//Gadgets/DetailTracking/StoryBoardFilterable"));

            
            #line default
            #line hidden

WriteLiteral("\r\n");
        }
    }
}
#pragma warning restore 1591
