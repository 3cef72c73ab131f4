using System;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages.Html;
using ElviRa.Web.Models.TeamRoom;

#pragma warning disable 1591

namespace ASP {
    
    #line 1 "TeamRoom/New.cshtml"
    using System.Net

    #line default
    #line hidden
    ;
    
    #line 2 "TeamRoom/New.cshtml"
    using System.Net.Http.Headers

    #line default
    #line hidden
    ;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/New.cshtml")]
    public class _Views_TeamRoom_New_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_TeamRoom_New_cshtml() {
        }
        public override void Execute() {
ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel teamRoomSummary = 
((ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel)(ViewData["teamRoomSummary"]));

            
            #line default
            #line hidden
            
            #line 5 "TeamRoom/New.cshtml"
System.Collections.Generic.IEnumerable<object> teams = 
((System.Collections.Generic.IEnumerable<object>)(ViewData["teams"]));

            
            #line default
            #line hidden
            
            #line 6 "TeamRoom/New.cshtml"
string project = 
((string)(ViewData["project"]));

            
            #line default
            #line hidden
            
            #line 7 "TeamRoom/New.cshtml"
ElviRa.Web.Models.FilterValueModel<string> program = 
((ElviRa.Web.Models.FilterValueModel<string>)(ViewData["program"]));

            
            #line default
            #line hidden
            
            #line 8 "TeamRoom/New.cshtml"
ElviRa.Web.Models.FilterValueModel<string> schedule = 
((ElviRa.Web.Models.FilterValueModel<string>)(ViewData["schedule"]));



            
            #line default
            #line hidden
            
            #line 11 "TeamRoom/New.cshtml"
ElviRa.Web.Models.FilterValueModel<bool> showClosed = 
((ElviRa.Web.Models.FilterValueModel<bool>)(ViewData["showClosed"]));

            
            #line default
            #line hidden
            
            #line 12 "TeamRoom/New.cshtml"
ElviRa.Web.Models.FilterValueModel<bool> singleLevel = 
((ElviRa.Web.Models.FilterValueModel<bool>)(ViewData["singleLevel"]));



            
            #line default
            #line hidden
            
            #line 15 "TeamRoom/New.cshtml"
System.Collections.Generic.IEnumerable<ElviRa.Web.Models.ValueStream> valueStreams = 
((System.Collections.Generic.IEnumerable<ElviRa.Web.Models.ValueStream>)(ViewData["valueStreams"]));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"teamroom\"");

WriteLiteral(" class=\"add-room\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 19 "TeamRoom/New.cshtml"
Write(Html.Raw(l("TeamRoom'New'Intro'Body")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n\t<form>\r\n\t\t<div");

WriteLiteral(" class=\"title-group\"");

WriteLiteral(">\r\n\t\t\t<label");

WriteLiteral(" name=\"title_label\"");

WriteLiteral(" for=\"name\"");

WriteLiteral(">");

            
            #line 24 "TeamRoom/New.cshtml"
                        Write(l("ColumnHeading'Title"));

            
            #line default
            #line hidden
WriteLiteral(": <span");

WriteLiteral(" class=\"required\"");

WriteLiteral(">*</span></label>\r\n\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" name=\"name\"");

WriteLiteral(" id=\"name\"");

WriteLiteral(">\r\n\t\t</div>\r\n\r\n");

WriteLiteral("\t\t");

            
            #line 29 "TeamRoom/New.cshtml"
Write(Html.Partial("_scope-filter", new ViewDataDictionary {{"teamRoomSummary", teamRoomSummary },{"valueStreams", valueStreams }}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t\t<div");

WriteLiteral(" class=\"showreports-group\"");

WriteLiteral(">\r\n\t\t\t<label>");

            
            #line 32 "TeamRoom/New.cshtml"
                Write(l("TeamRoom'Preferences"));

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t\t\t<div");

WriteLiteral(" class=\"teamroom-preferences\"");

WriteLiteral(">\r\n\t\t\t\t<input");

WriteLiteral(" id=\"ShowReportByWorkItemCount\"");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" name=\"ShowReportByWorkItemCount\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1191), Tuple.Create("\"", 1264)
            
            #line 34 "TeamRoom/New.cshtml"
, Tuple.Create(Tuple.Create("", 1201), Tuple.Create<System.Object, System.Int32>((teamRoomSummary.ShowReportByWorkItemCount)  ? "checked" : null
            
            #line default
            #line hidden
, 1201), false)
);

WriteLiteral("> ");

            
            #line 34 "TeamRoom/New.cshtml"
Write(l("Checkbox'ByCount"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</div>\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"description-group\"");

WriteLiteral(">\r\n\t\t\t<label");

WriteLiteral(" name=\"description_label\"");

WriteLiteral(" for=\"description\"");

WriteLiteral(">");

            
            #line 38 "TeamRoom/New.cshtml"
                            Write(l("ColumnHeading'Description"));

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t\t\t<textarea");

WriteLiteral(" name=\"description\"");

WriteLiteral(" id=\"teamRoom-description\"");

WriteLiteral(" ");

            
            #line 39 "TeamRoom/New.cshtml"
Write(Html.Raw(track(teamRoomSummary.Description = "")));

            
            #line default
            #line hidden
WriteLiteral("></textarea>\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"buttons\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" id=\"save\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(" name=\"save\"");

WriteLiteral(">");

            
            #line 42 "TeamRoom/New.cshtml"
                                   Write(l("Button'Save"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t\t<button");

WriteLiteral(" id=\"cancel\"");

WriteLiteral(" class=\"cancel-btn\"");

WriteLiteral(" name=\"cancel\"");

WriteLiteral(">");

            
            #line 43 "TeamRoom/New.cshtml"
                                      Write(l("Button'Cancel"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t</div>\r\n\t</form>\r\n\r\n\t<script>\r\n\t\tvar initialData = {\r\n\t\t\trichTextData" +
": {\r\n\t\t\t\ttextareaId: \'teamRoom-description\',\r\n\t\t\t\tmaxHeight: \'4em\',\r\n\t\t\t\t" +
"cssUrl: \'");

            
            #line 50 "TeamRoom/New.cshtml"
            Write(Html.Raw(ElviRa.Web.Helpers.PathHelpers.CssPath("tinymce_overrides.css")));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\t},\r\n\t\t\trichTextReferencesData: {\r\n\t\t\t\tsearch: \'");

            
            #line 53 "TeamRoom/New.cshtml"
                     Write(Url.Action("Search", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\t\tthreadedBaseAsset: \'");

            
            #line 54 "TeamRoom/New.cshtml"
                               Write(Url.Action("ThreadedBaseAsset", "Mention"));

            
            #line default
            #line hidden
WriteLiteral("\'\r\n\t\t\t},\r\n\t\t\tteamFlowData: {\r\n\t\t\t\tkanbanDescription: \'");

            
            #line 57 "TeamRoom/New.cshtml"
                               Write(l("Kanban'Description"));

            
            #line default
            #line hidden
WriteLiteral("\',\r\n\t\t\t\titerationDescription: \'");

            
            #line 58 "TeamRoom/New.cshtml"
                                   Write(l("Iteration'Description"));

            
            #line default
            #line hidden
WriteLiteral("\'\r\n\t\t\t}\r\n\t\t}\r\n\t\tV1Next.entryPoints.TeamRoom.addNewRoom(initialData);\r\n\t</script>\r" +
"\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
