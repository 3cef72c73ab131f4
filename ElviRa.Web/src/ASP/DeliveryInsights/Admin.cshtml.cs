namespace ASP
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using Microsoft.CSharp.RuntimeBinder;
    
    #line 2 "..\..\Views\DeliveryInsights\Admin.cshtml"
    using System.Web.Configuration;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 9 "..\..\Views\DeliveryInsights\Admin.cshtml"
    using ElviRa.Model;
    
    #line default
    #line hidden
    
    #line 10 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 12 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 14 "..\..\Views\DeliveryInsights\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 15 "..\..\Views\DeliveryInsights\Admin.cshtml"
    using ElviRa.Utility;
    
    #line default
    #line hidden
    using ElviRa.Web;
    using StructureMap;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/DeliveryInsights/Admin.cshtml")]
    public class _Views_DeliveryInsights_Admin_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_DeliveryInsights_Admin_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<div");

WriteLiteral(" class=\'delivery-insights-admin-container\'");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" id=\"delivery-insights\"");

WriteLiteral("></div>\r\n</div>\r\n\r\n");

 Write(FormatScriptWithTag("V1Next.entryPoints.DeliveryInsightsAdministration(document.getElementById(\'delivery-insights\'), #)", Model));

WriteLiteral("\r\n");

}
    }
}
#pragma warning restore 1591
