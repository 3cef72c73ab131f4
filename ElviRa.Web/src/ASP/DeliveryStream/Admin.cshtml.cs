namespace ASP
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 2 "..\..\Views\DeliveryStream\Admin.cshtml"
    using System.Web.Configuration;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 9 "..\..\Views\DeliveryStream\Admin.cshtml"
    using ElviRa.Model;
    
    #line default
    #line hidden
    
    #line 10 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 11 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 12 "..\..\Views\DeliveryStream\Admin.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\DeliveryStream\Admin.cshtml"
    using ElviRa.Utility;
    
    #line default
    #line hidden
    using ElviRa.Web;
    using StructureMap;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/DeliveryStream/Admin.cshtml")]
    public class _Views_DeliveryStream_Admin_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_DeliveryStream_Admin_cshtml()
        {
        }
        public override void Execute()
        {
            if(Model.config.IsAvailable)
{   
WriteLiteral("\t<div");

WriteLiteral(" class=\'deliverystream\'");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" id=\"deliverystream\"");

WriteLiteral("></div>\r\n\t\t<div");

WriteLiteral(" id=\"grids\"");

WriteLiteral(" class=\"hidden\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

 Write(RenderGadgetByProfilePath("//Gadgets/Admin/ExternalActions/ScopeActions", null));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(RenderGadgetByProfilePath("//Gadgets/Admin/ExternalActions/EpicActions", null));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(RenderGadgetByProfilePath("//Gadgets/Admin/ExternalActions/StoryActions", null));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(RenderGadgetByProfilePath("//Gadgets/Admin/ExternalActions/DefectActions", null));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

 Write(RenderGadgetByProfilePath("//Gadgets/Admin/ExternalActions/TestSetActions", null));

WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n");

 Write(FormatScriptWithTag("V1Next.entryPoints.DeliveryStreamAdministration(document.getElementById(\'deliverystream\'), #);", Model));

WriteLiteral("\r\n");

}
else
{

WriteLiteral("\t<div");

WriteLiteral(" class=\'deliverystream\'");

WriteLiteral(">\r\n\t\t<h3>");

Write(Html.Raw(l("DeliveryStream\'Unavailable")));

WriteLiteral("</h3>\r\n\t</div>\r\n");

}

        }
    }
}
#pragma warning restore 1591
