#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.UI;
    using System.Web.WebPages;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/MultiFieldUpdateUnavailable.cshtml")]
    public class _Views_Shared_MultiFieldUpdateUnavailable_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared_MultiFieldUpdateUnavailable_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("\r\n<div");

            WriteLiteral(" class=\"move-to-asset\"");

            WriteLiteral(">\r\n\t<div");

            WriteLiteral(" class=\"popup-header\"");

            WriteLiteral(">\r\n\t\t<p>\r\n");

            WriteLiteral("\t\t\t");

#line 17 "..\..\Views\Shared\MultiFieldUpdateUnavailable.cshtml"
			 Write(l("MultiField'UpdateAction'InValid'"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t</p>\r\n\t\t\r\n\t</div>\r\n</div>");
        }
    }
}
#pragma warning restore 1591
