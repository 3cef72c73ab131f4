#pragma warning disable 1591

namespace ASP
{
    using System.CodeDom.Compiler;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa;
    using ElviRa.Security;
    using ElviRa.ServiceLocator;
    using ElviRa.Web;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Extensions;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.CommunityOfPractice;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Util;
    using ElviRa.Web.Views;

    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Topic/hover.cshtml")]
    public class _Views_Topic_hover_cshtml : RazorViewPage<object>
    {
        public _Views_Topic_hover_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");

#line 3 "..\..\Views\Topic\hover.cshtml"
     
    var assetHover = (TopicHoverViewModel)ViewData["assetHover"];

#line default
#line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlebar\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"icon-title-asset\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 9 "..\..\Views\Topic\hover.cshtml"
       Write(Html.Raw(assetHover.GetIconMarkup()));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 13 "..\..\Views\Topic\hover.cshtml"
       Write(Html.Partial
                ("_hover-express-about", assetHover));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 17 "..\..\Views\Topic\hover.cshtml"
   Write(Html.Partial
            ("_asset-link", new ViewDataDictionary {
                {"field", assetHover.Title}
            }));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 19 "..\..\Views\Topic\hover.cshtml"
   Write(Html.Partial
                ("_rich-text", new ViewDataDictionary {
                        {"field", assetHover.Description},
                        {"rtlabel", "long-text-label"},
                        {"descript", "description-content"}
                    }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
