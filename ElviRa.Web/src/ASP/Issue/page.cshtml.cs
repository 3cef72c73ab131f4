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
#line 1 "..\..\Views\Issue\page.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Issue/page.cshtml")]
    public class _Views_Issue_page_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {

public override void Execute()
{
WriteLiteral("\r\n<div");

WriteLiteral(" class=\"filters-and-reports\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"filters\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

 Write(RenderFilter("Planning/IterationCommon/Filter/Team"));

WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n");

 Write(RenderGadgetByProfilePath("//Gadgets/DetailTracking/Issues"));

}
    }
}
#pragma warning restore 1591
