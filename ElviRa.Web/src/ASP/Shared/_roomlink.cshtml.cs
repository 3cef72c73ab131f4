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
    
    #line 1 "..\..\Views\Shared\_roomLink.cshtml"
    using ElviRa.Web.Controllers;
    
    #line default
    #line hidden
    
    #line 1 "..\..\Views\Shared\_roomLink.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 2 "..\..\Views\Shared\_roomLink.cshtml"
    using ElviRa.Web.Models.UI;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\_roomLink.cshtml"
    using ElviRa.Web.Visibility;
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\_roomLink.cshtml"
    
    #line default
    #line hidden

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_roomlink.cshtml")]
    public class _Views_Shared__roomlink_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public override void Execute()
        {


WriteLiteral("\r\n");

#line 6 "..\..\Views\Shared\_roomLink.cshtml"
 
    var field = (RoomLinkFieldViewModel)ViewData["field"];
 

WriteLiteral("\r\n\r\n");

#line 9 "..\..\Views\Shared\_roomLink.cshtml"
 if(field.IsVisible){

WriteLiteral("\t<div");

WriteLiteral(" class=\"asset-link\"");

WriteLiteral(">\r\n\t\t<label");

WriteAttribute("class", Tuple.Create(" class=\"", 163), Tuple.Create("\"", 183)
, Tuple.Create(Tuple.Create("", 171), Tuple.Create<System.Object, System.Int32>(field.Label
, 171), false)
);

WriteLiteral(">");

#line 11 "..\..\Views\Shared\_roomLink.cshtml"
                           Write(field.Label);

#line default
#line hidden

WriteLiteral(":</label>\r\n\t\t<div");

WriteLiteral(" class=\"value-container\"");

WriteLiteral(">\r\n\t\t\t<a");

WriteAttribute("class", Tuple.Create(" class=\"", 246), Tuple.Create("\"", 341)
, Tuple.Create(Tuple.Create("", 254), Tuple.Create<System.Object, System.Int32>(booltext(field.Value.IsClosed, "closed")
, 254), false)
, Tuple.Create(Tuple.Create(" ", 296), Tuple.Create<System.Object, System.Int32>(booltext(field.Value.IsDeleted, "deleted")
, 297), false)
);

WriteAttribute("href", Tuple.Create("\r\n\t\t\t   href=\"", 342), Tuple.Create("\"", 373)
, Tuple.Create(Tuple.Create("", 356), Tuple.Create<System.Object, System.Int32>(field.Value.Link
, 356), false)
);

WriteLiteral(">");

#line 13 "..\..\Views\Shared\_roomLink.cshtml"
                                                                          Write(field.Text);

#line default
#line hidden

WriteLiteral("</a>\r\n\t\t</div>\r\n\t</div>\r\n");

#line 16 "..\..\Views\Shared\_roomLink.cshtml"
  }
}

    }
}
#pragma warning restore 1591
