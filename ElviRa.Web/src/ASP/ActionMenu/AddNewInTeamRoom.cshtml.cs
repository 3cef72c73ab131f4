#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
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
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Views;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ActionMenu/AddNewInTeamRoom.cshtml")]
    public class _Views_ActionMenu_AddNewInTeamRoom_cshtml : ElviRa.Web.Views.RazorViewPage<System.Collections.Generic.List<ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem>>
    {
        public _Views_ActionMenu_AddNewInTeamRoom_cshtml()
        {
        }

        public override void Execute()
        {
            WriteLiteral("<div");

WriteLiteral(" class=\"add-new-asset-action-menu action-menu\"");

WriteLiteral(">\r\n");

            
            #line 2 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
       var addNewMenuItems = Model.Where(i => i.Enabled);

            
            #line default
            #line hidden

            
            #line 3 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
     foreach(var item in addNewMenuItems) {
			
            
            #line default
            #line hidden
            
            #line 4 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
           if (item.OpenInLightboxView) {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 188), Tuple.Create("\"", 224)
, Tuple.Create(Tuple.Create("", 195), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 6 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 195), false)
, Tuple.Create(Tuple.Create(" ", 206), Tuple.Create("flex", 207), true)
, Tuple.Create(Tuple.Create(" ", 211), Tuple.Create("items-center", 212), true)
);

WriteAttribute("class", Tuple.Create("\r\n\t\t\t   class=\"", 225), Tuple.Create("\"", 259)
, Tuple.Create(Tuple.Create("", 240), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 7 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 240), false)
, Tuple.Create(Tuple.Create(" ", 252), Tuple.Create("action", 253), true)
);

WriteAttribute("onclick", Tuple.Create("\r\n\t\t\t   onclick=\"", 260), Tuple.Create("\"", 340)
, Tuple.Create(Tuple.Create("", 277), Tuple.Create("V1.Html.Window.OpenLightbox(\'", 277), true)
, Tuple.Create(Tuple.Create("", 306), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 8 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 306), false)
, Tuple.Create(Tuple.Create("", 317), Tuple.Create("\',", 317), true)
, Tuple.Create(Tuple.Create(" ", 319), Tuple.Create("event);return", 320), true)
, Tuple.Create(Tuple.Create(" ", 333), Tuple.Create("false;", 334), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 9 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
           Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 10 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                 Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t</a>\r\n");

            
            #line 12 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
		} else if (item.GadgetPath != null) {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<a");

WriteAttribute("class", Tuple.Create(" class=\"", 484), Tuple.Create("\"", 522)
, Tuple.Create(Tuple.Create("", 492), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 13 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 492), false)
, Tuple.Create(Tuple.Create(" ", 504), Tuple.Create("flex", 505), true)
, Tuple.Create(Tuple.Create(" ", 509), Tuple.Create("items-center", 510), true)
);

WriteLiteral("\r\n\t\t\t   data-href=\"contextmodal:");

            
            #line 14 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                 Write(item.GadgetPath);

            
            #line default
            #line hidden
WriteLiteral("?oid=");

            
            #line 14 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                                      Write(item.ContextOid);

            
            #line default
            #line hidden
WriteLiteral("&ContextBubble=");

            
            #line 14 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                                                             Write(item.ContextBubble);

            
            #line default
            #line hidden
WriteLiteral("&config=");

            
            #line 14 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                                                                                   Write(Uri.EscapeDataString(item.ModalConfig));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 15 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
           Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 16 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                 Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t</a>\r\n");

            
            #line 18 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
		} else {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 796), Tuple.Create("\"", 832)
, Tuple.Create(Tuple.Create("", 803), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 19 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 803), false)
, Tuple.Create(Tuple.Create(" ", 814), Tuple.Create("flex", 815), true)
, Tuple.Create(Tuple.Create(" ", 819), Tuple.Create("items-center", 820), true)
);

WriteAttribute("class", Tuple.Create("\r\n\t\t\t   class=\"", 833), Tuple.Create("\"", 867)
, Tuple.Create(Tuple.Create("", 848), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 20 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
, 848), false)
, Tuple.Create(Tuple.Create(" ", 860), Tuple.Create("action", 861), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 21 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
           Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 22 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
                                 Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t</a>\r\n");

            
            #line 24 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
		}
	}

            
            #line default
            #line hidden
WriteLiteral("\t");

            
            #line 26 "..\..\Views\ActionMenu\AddNewInTeamRoom.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
