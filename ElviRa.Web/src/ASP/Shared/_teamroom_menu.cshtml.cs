#pragma warning disable 1591

namespace ASP
{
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
    using Newtonsoft.Json;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Room;
    using ElviRa.Web.Views;
    
    #line 5 "..\..\Views\Shared\_teamroom_menu.cshtml"
    using ElviRa.Web;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_teamroom_menu.cshtml")]
    public class _Views_Shared__teamroom_menu_cshtml : ElviRa.Web.Views.RazorViewPage<RoomSummaryViewModel> {
        public _Views_Shared__teamroom_menu_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<div");

WriteLiteral(" class=\"mascot filterable-by selected\"");

WriteLiteral("\r\n\t data-filterable-by=\"");

            
            #line 2 "..\..\Views\Shared\_teamroom_menu.cshtml"
                Write(NoFilter);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"mascot-wrapper\"");

WriteLiteral(">\r\n\t\t<img");

WriteAttribute("title", Tuple.Create(" title=\"", 221), Tuple.Create("\"", 256)
, Tuple.Create(Tuple.Create("", 229), Tuple.Create<System.Object, System.Int32>(l("Dialog`Title`Mascot")
, 229), false)
);

WriteAttribute("src", Tuple.Create("\r\n\t\t\t src=\"", 257), Tuple.Create("\"", 299)
, Tuple.Create(Tuple.Create("", 268), Tuple.Create<System.Object, System.Int32>(Url.Mascot(Model.MascotOid)
, 268), false)
);

WriteLiteral(">\r\n\t</div>\r\n</div>\r\n<h1");

WriteLiteral(" class=\"name asset-hover\"");

WriteLiteral("\r\n\tdata-assettype=\"TeamRoom\"");

WriteLiteral("\r\n\tdata-hoverhref=\"");

            
            #line 11 "..\..\Views\Shared\_teamroom_menu.cshtml"
Write(UrlResolver.HoverPath(Model.Oid));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 13 "..\..\Views\Shared\_teamroom_menu.cshtml"
Write(Model.Title);

            
            #line default
            #line hidden
WriteLiteral("\r\n</h1>\r\n");

            
            #line 15 "..\..\Views\Shared\_teamroom_menu.cshtml"
 if (Model.CanEdit) {

            
            #line default
            #line hidden
WriteLiteral("\t<a");

WriteLiteral(" class=\"edit\"");

WriteAttribute("href", Tuple.Create("\r\n\t   href=\"", 501), Tuple.Create("\"", 576)
, Tuple.Create(Tuple.Create("", 513), Tuple.Create<System.Object, System.Int32>(Url.Action("Edit", Model.Controller, new { key = Model.ID })
, 513), false)
);

WriteLiteral("\r\n\t   rel=\"edit\"");

WriteAttribute("title", Tuple.Create("\r\n\t   title=\"", 593), Tuple.Create("\"", 626)
, Tuple.Create(Tuple.Create("", 606), Tuple.Create<System.Object, System.Int32>(l("Customize`Edit")
, 606), false)
);

WriteLiteral("\r\n\t   data-trackingid=\"room-edit\"");

WriteLiteral("\r\n\t>\r\n\t\t<span");

WriteLiteral(" class=\"iconButton standAlone\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 20 "..\..\Views\Shared\_teamroom_menu.cshtml"
       Write(Html.Partial("_icon", new IconModel("admin", "Settings")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</span>\r\n\t</a>\r\n");

            
            #line 23 "..\..\Views\Shared\_teamroom_menu.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
