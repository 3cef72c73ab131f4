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
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/moveToMeUnavailable.cshtml")]
    public class _Views_Shared_moveToMeUnavailable_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.MoveToAssetViewModel>
    {
        public _Views_Shared_moveToMeUnavailable_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("<div");

            WriteLiteral(" class=\"move-to-asset\"");

            WriteLiteral(">\r\n\t<div");

            WriteLiteral(" class=\"popup-header\"");

            WriteLiteral(">\r\n\t\t<div");

            WriteLiteral(" class=\"title\"");

            WriteLiteral(">\r\n");

            WriteLiteral("\t\t\t");

#line 20 "..\..\Views\Shared\moveToMeUnavailable.cshtml"
			 Write(l(Model.PickerTitle));

#line default
#line hidden
            WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div");

            WriteLiteral(" class=\"buttons\"");

            WriteLiteral(">\r\n\t\t\t<button");

            WriteLiteral(" type=\"button\"");

            WriteLiteral(" class=\"cancel cancel-btn\"");

            WriteLiteral(">");

#line 23 "..\..\Views\Shared\moveToMeUnavailable.cshtml"
                                                                    Write(l("Link'Cancel"));

#line default
#line hidden
            WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<p>\r\n");

            WriteLiteral("\t");

#line 27 "..\..\Views\Shared\moveToMeUnavailable.cshtml"
     Write(l("MultiAction'No Action To Perform'" + Model.PickerTitle));

#line default
#line hidden
            WriteLiteral("\r\n</p>\r\n\r\n");

#line 29 "..\..\Views\Shared\moveToMeUnavailable.cshtml"
Write(RenderScriptSite());

#line default
#line hidden
        }
    }
}
#pragma warning restore 1591
