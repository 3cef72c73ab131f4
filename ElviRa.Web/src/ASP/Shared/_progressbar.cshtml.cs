#pragma warning disable 1591

namespace ASP
{
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_progressbar.cshtml")]
    public class _Views_Shared__progressbar_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
#line hidden

        public _Views_Shared__progressbar_cshtml()
        {
        }
        public override void Execute()
        {
            

var field = (ProgressBarFieldViewModel) ViewData["field"];

WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"progress\"");

WriteLiteral(">\r\n\t<label>\r\n");

WriteLiteral("\t\t");

            
            #line 10 "..\..\Views\Shared\_progressbar.cshtml"
   Write(l(field.Label));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t</label> \r\n\t<div");

WriteLiteral(" class=\"value\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 13 "..\..\Views\Shared\_progressbar.cshtml"
   Write(TryRender(field.Value));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
