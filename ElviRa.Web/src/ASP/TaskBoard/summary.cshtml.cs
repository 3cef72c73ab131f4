#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using StructureMap;
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Gadgets.StoryBoard;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TaskBoard/summary.cshtml")]
    public class _Views_TaskBoard_summary_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TaskBoard_summary_cshtml()
        {
        }
        public override void Execute()
        {
CardSummary cardSummary = (CardSummary)ViewData[ "cardSummary" ];

string boardName = (string)ViewData[ "boardName" ];

WriteLiteral("\r\n\r\n<dl");

WriteLiteral(" class=\"non-card\"");

WriteLiteral(">\r\n");

            
            #line 11 "..\..\Views\TaskBoard\summary.cshtml"
 foreach ( ProgressBarFieldViewModel item in cardSummary.SummaryItems )
{

            
            #line default
            #line hidden
WriteLiteral("\t\t<dt>\r\n");

WriteLiteral("\t\t\t");

            
            #line 13 "..\..\Views\TaskBoard\summary.cshtml"
       Write(l(item.Label));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t</dt>\r\n");

WriteLiteral("\t\t<dd");

WriteLiteral(" class=\"value\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 15 "..\..\Views\TaskBoard\summary.cshtml"
       Write(TryRender(item.Value));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</dd>\r\n");

            
            #line 17 "..\..\Views\TaskBoard\summary.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("</dl>");

        }
    }
}
#pragma warning restore 1591
