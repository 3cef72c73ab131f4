#pragma warning disable 1591

namespace ASP {
    #line 1 "..\..\Views\PlanningRoom\New.cshtml"
    using System;
    
    #line default
    #line hidden
    
    #line 2 "..\..\Views\PlanningRoom\New.cshtml"
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\PlanningRoom\New.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\PlanningRoom\New.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web;
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web.Mvc;
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web.Mvc.Ajax;
    
    #line default
    #line hidden
    
    #line 9 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web.Mvc.Html;
    
    #line default
    #line hidden
    
    #line 10 "..\..\Views\PlanningRoom\New.cshtml"
    
    #line default
    #line hidden
    
    #line 11 "..\..\Views\PlanningRoom\New.cshtml"
    using System.Web.Routing;
    
    #line default
    #line hidden
    using System.Web.WebPages;
    
    #line 12 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Utility;
    
    #line default
    #line hidden
    using ElviRa.Web;
    
    #line 14 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    
    #line 16 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 15 "..\..\Views\PlanningRoom\New.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Web.Models;
    
    #line 17 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Web.Models.PlanningRoom;
    
    #line default
    #line hidden
    
    #line 18 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Web.Models.Team;
    
    #line default
    #line hidden
    using ElviRa.Web.Util;
    
    #line 13 "..\..\Views\PlanningRoom\New.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/New.cshtml")]
    public class _Views_PlanningRoom_New_cshtml : RazorViewPage<dynamic> {

#line hidden
    
    public override void Execute() {

#line 3 "..\..\Views\PlanningRoom\New.cshtml"
var planningRoomSummary = (PlanningRoomSummaryViewModel) ViewData["planningRoomSummary"];

#line default
#line hidden

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"add-planning-room\"");

WriteLiteral(" class=\"add-room\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 13 "..\..\Views\PlanningRoom\New.cshtml"
       Write(Html.Raw(l("PlanningRoom'New'Intro'Body")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n\t<form>\r\n\t\t<div");

WriteLiteral(" class=\"title-group\"");

WriteLiteral(">\r\n\t\t\t<label");

WriteLiteral(" name=\"title_label\"");

WriteLiteral(" for=\"name\"");

WriteLiteral(">");

            
            #line 18 "..\..\Views\PlanningRoom\New.cshtml"
                                                    Write(l("ColumnHeading'Title"));

            
            #line default
            #line hidden
WriteLiteral(": <span");

WriteLiteral(" class=\"required\"");

WriteLiteral(">*</span></label>\r\n\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" name=\"name\"");

WriteLiteral(" id=\"name\"");

WriteLiteral(" ");

                                                                          Write(Html.Raw(track(planningRoomSummary.Title)));

            
            #line default
            #line hidden
WriteLiteral(" autocomplete=\"off\" />\r\n\t\t</div>\r\n\r\n");

WriteLiteral("\t\t");

            
            #line 23 "..\..\Views\PlanningRoom\New.cshtml"
       Write(Html.Partial("_scope-filter", new ViewDataDictionary { { "planningRoomSummary", planningRoomSummary } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t\t<div");

WriteLiteral(" class=\"description-group\"");

WriteLiteral(">\r\n\t\t\t<label");

WriteLiteral(" name=\"description_label\"");

WriteLiteral(" for=\"description\"");

WriteLiteral(">");

                                                        Write(l("ColumnHeading'Description"));

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t\t\t<textarea");

WriteLiteral(" name=\"description\"");

WriteLiteral(" id=\"planning-room-description\"");

WriteLiteral("\r\n\t\t\t\t");

                             Write(Html.Raw(track(planningRoomSummary.Description)));

            
            #line default
            #line hidden
WriteLiteral("></textarea>\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"buttons\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" class=\"save confirm-btn\"");

WriteLiteral(" name=\"save\"");

WriteLiteral(">");

                                               Write(l("Button'Save"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t\t<button");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(" name=\"cancel\"");

WriteLiteral(">");

                                                    Write(l("Button'Cancel"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t</div>\r\n\t</form>\r\n\r\n");

            
            #line 39 "..\..\Views\PlanningRoom\New.cshtml"
   ScriptSite.Uses("V1.Html.RichText");

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 41 "..\..\Views\PlanningRoom\New.cshtml"
        
            
            #line default
            #line hidden
            
            #line 41 "..\..\Views\PlanningRoom\New.cshtml"
         using (Html.RegisterIsolatedScript(ScriptSite))
        {

            
            #line default
            #line hidden
WriteLiteral("\t\t");

WriteLiteral("\r\n\t\t\tV1.Html.RichText.Register({textareaId: \'planning-room-description\', maxHeig" +
"ht: \'4em\', cssUrl:\r\n\t\t\t\'");

            
            #line 43 "..\..\Views\PlanningRoom\New.cshtml"
Write(Html.Raw(PathHelpers.CssPath("tinymce_overrides.css")));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\tmentionSearchUrl: \'");

            
            #line 44 "..\..\Views\PlanningRoom\New.cshtml"
Write(Url.Action("Search", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\tmentionThreadedBaseAssetUrl: \'");

            
            #line 45 "..\..\Views\PlanningRoom\New.cshtml"
Write(Url.Action("ThreadedBaseAsset", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\' })\r\n\t\t");

WriteLiteral("\r\n");

            
            #line 46 "..\..\Views\PlanningRoom\New.cshtml"
        }

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

}
    }
}
#pragma warning restore 1591
