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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/AddNewAsset/Index.cshtml")]
    public class _Views_AddNewAsset_Index_cshtml : ElviRa.Web.Views.RazorViewPage<System.Collections.Generic.List<ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem>>
    {
        public _Views_AddNewAsset_Index_cshtml()
        {
        }

        public override void Execute()
        {
            WriteLiteral("<ul");

WriteLiteral(" class=\"add-new-asset-action-menu\"");

WriteLiteral(">\r\n\t<h2");

WriteLiteral(" class=\"title\"");

WriteLiteral(">");

            
            #line 2 "..\..\Views\AddNewAsset\Index.cshtml"
            Write(l("Sidebar'AddNewAsset'Header"));

            
            #line default
            #line hidden
WriteLiteral("</h2>\r\n");

            
            #line 3 "..\..\Views\AddNewAsset\Index.cshtml"
     var addNewMenuItems = Model.Where(i => i.Enabled);

            
            #line default
            #line hidden

            
            #line 4 "..\..\Views\AddNewAsset\Index.cshtml"
     foreach(var item in addNewMenuItems) {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t<li");

WriteLiteral(" class=\"menu-item\"");

WriteLiteral(">\r\n");

            
            #line 6 "..\..\Views\AddNewAsset\Index.cshtml"
			if (item.OpenInLightboxView) {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 263), Tuple.Create("\"", 281)
, Tuple.Create(Tuple.Create("", 270), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 7 "..\..\Views\AddNewAsset\Index.cshtml"
, 270), false)
);

WriteAttribute("class", Tuple.Create("\r\n\t\t\t\t   class=\"", 282), Tuple.Create("\"", 335)
, Tuple.Create(Tuple.Create("", 298), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 8 "..\..\Views\AddNewAsset\Index.cshtml"
, 298), false)
, Tuple.Create(Tuple.Create(" ", 310), Tuple.Create("action", 311), true)
, Tuple.Create(Tuple.Create(" ", 317), Tuple.Create("flex", 318), true)
, Tuple.Create(Tuple.Create(" ", 322), Tuple.Create("items-center", 323), true)
);

WriteAttribute("onclick", Tuple.Create("\r\n\t\t\t\t   onclick=\"", 336), Tuple.Create("\"", 417)
, Tuple.Create(Tuple.Create("", 354), Tuple.Create("V1.Html.Window.OpenLightbox(\'", 354), true)
, Tuple.Create(Tuple.Create("", 383), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 9 "..\..\Views\AddNewAsset\Index.cshtml"
, 383), false)
, Tuple.Create(Tuple.Create("", 394), Tuple.Create("\',", 394), true)
, Tuple.Create(Tuple.Create(" ", 396), Tuple.Create("event);return", 397), true)
, Tuple.Create(Tuple.Create(" ", 410), Tuple.Create("false;", 411), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 10 "..\..\Views\AddNewAsset\Index.cshtml"
               Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 11 "..\..\Views\AddNewAsset\Index.cshtml"
                                     Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t</a>\r\n");

            
            #line 13 "..\..\Views\AddNewAsset\Index.cshtml"
		    } else if (item.GadgetPath != null) {
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<a");

WriteLiteral(" data-trackingid=\"sidebar-add-asset-");

            
            #line 14 "..\..\Views\AddNewAsset\Index.cshtml"
                                                    Write(item.Name);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteAttribute("class", Tuple.Create("\r\n\t\t\t\t   class=\"", 615), Tuple.Create("\"", 661)
, Tuple.Create(Tuple.Create("", 631), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 15 "..\..\Views\AddNewAsset\Index.cshtml"
, 631), false)
, Tuple.Create(Tuple.Create(" ", 643), Tuple.Create("flex", 644), true)
, Tuple.Create(Tuple.Create(" ", 648), Tuple.Create("items-center", 649), true)
);

WriteLiteral("\r\n\t\t\t\t   data-href=\"contextmodal:");

            
            #line 16 "..\..\Views\AddNewAsset\Index.cshtml"
                                         Write(item.GadgetPath);

            
            #line default
            #line hidden
WriteLiteral("?oid=");

            
            #line 16 "..\..\Views\AddNewAsset\Index.cshtml"
                                                          Write(item.ContextOid);

            
            #line default
            #line hidden
WriteLiteral("&ContextBubble=");

            
            #line 16 "..\..\Views\AddNewAsset\Index.cshtml"
                                                                                 Write(item.ContextBubble);

            
            #line default
            #line hidden
WriteLiteral("&config=");

            
            #line 16 "..\..\Views\AddNewAsset\Index.cshtml"
                                                                                                       Write(Uri.EscapeDataString(item.ModalConfig));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 17 "..\..\Views\AddNewAsset\Index.cshtml"
               Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 18 "..\..\Views\AddNewAsset\Index.cshtml"
                                     Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t</a>\r\n");

            
            #line 20 "..\..\Views\AddNewAsset\Index.cshtml"
    		} else {
				
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 943), Tuple.Create("\"", 961)
, Tuple.Create(Tuple.Create("", 950), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 21 "..\..\Views\AddNewAsset\Index.cshtml"
, 950), false)
);

WriteAttribute("class", Tuple.Create("\r\n\t\t\t\t   class=\"", 962), Tuple.Create("\"", 1015)
, Tuple.Create(Tuple.Create("", 978), Tuple.Create<System.Object, System.Int32>(item.Name
            
            #line 22 "..\..\Views\AddNewAsset\Index.cshtml"
, 978), false)
, Tuple.Create(Tuple.Create(" ", 990), Tuple.Create("action", 991), true)
, Tuple.Create(Tuple.Create(" ", 997), Tuple.Create("flex", 998), true)
, Tuple.Create(Tuple.Create(" ", 1002), Tuple.Create("items-center", 1003), true)
);

WriteAttribute("onclick", Tuple.Create("\r\n\t\t\t\t   onclick=\"", 1016), Tuple.Create("\"", 1084)
, Tuple.Create(Tuple.Create("", 1034), Tuple.Create("window.open(\'", 1034), true)
, Tuple.Create(Tuple.Create("", 1047), Tuple.Create<System.Object, System.Int32>(item.Url
            
            #line 23 "..\..\Views\AddNewAsset\Index.cshtml"
, 1047), false)
, Tuple.Create(Tuple.Create("", 1058), Tuple.Create("\',", 1058), true)
, Tuple.Create(Tuple.Create(" ", 1060), Tuple.Create("\'_blank\');return", 1061), true)
, Tuple.Create(Tuple.Create(" ", 1077), Tuple.Create("false;", 1078), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 24 "..\..\Views\AddNewAsset\Index.cshtml"
               Write(Html.Raw(item.IconMarkup));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"ml-1\"");

WriteLiteral(">");

            
            #line 25 "..\..\Views\AddNewAsset\Index.cshtml"
                                     Write(l(item.Text));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t</a>\r\n");

            
            #line 27 "..\..\Views\AddNewAsset\Index.cshtml"
		}
			
            
            #line default
            #line hidden
WriteLiteral("\t\t</li>\r\n");

            
            #line 29 "..\..\Views\AddNewAsset\Index.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 31 "..\..\Views\AddNewAsset\Index.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n</ul>\r\n");

        }
    }
}
#pragma warning restore 1591
