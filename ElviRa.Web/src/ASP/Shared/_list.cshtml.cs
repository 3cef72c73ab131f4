#pragma warning disable 1591

namespace ASP
{
    #line 1 "..\..\Views\Shared\_list.cshtml"
    using ElviRa.Web.Models.UI;
    
    #line default
    #line hidden
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Services;
    
    #line 2 "..\..\Views\Shared\_list.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Web.Models;
    
    #line 10 "..\..\Views\Shared\_list.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_list.cshtml")]
    public class _Views_Shared__list_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__list_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 4 "..\..\Views\Shared\_list.cshtml"
   
    IDisplayAsList field = (IDisplayAsList)ViewData["field"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 8 "..\..\Views\Shared\_list.cshtml"
  
    if (field.IsVisible)
    {

            
            #line default
            #line hidden
WriteLiteral("<div");

WriteLiteral(" class=\"text\"");

WriteLiteral(">\r\n\t<label>");

            
            #line 11 "..\..\Views\Shared\_list.cshtml"
        Write(field.Label);

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 144), Tuple.Create("\"", 201)
, Tuple.Create(Tuple.Create("", 152), Tuple.Create("value", 152), true)
, Tuple.Create(Tuple.Create(" ", 157), Tuple.Create<System.Object, System.Int32>((field.IsInactive ? "disabledname" : null), 158), false)
);

WriteLiteral(">");

            
            #line 12 "..\..\Views\Shared\_list.cshtml"
       Write(field.DisplayValue);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n</div>\r\n");

            
            #line 14 "..\..\Views\Shared\_list.cshtml"
    }

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
