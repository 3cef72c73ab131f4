namespace ASP
{
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/ConfigureProperties.cshtml")]
    public class _Views_TeamRoom_ConfigureProperties_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_TeamRoom_ConfigureProperties_cshtml()
        {
        }
        public override void Execute()
        {
            ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel teamRoomSummary = (ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel)ViewData["teamRoomSummary"];

                string currentCustomerName = (string)ViewData["currentCustomerName"];
    
                System.Collections.Generic.IEnumerable<ElviRa.Web.Models.ValueStream> valueStreams = (System.Collections.Generic.IEnumerable<ElviRa.Web.Models.ValueStream>)ViewData["valueStreams"];


WriteLiteral("\r\n\r\n<h3>");

            Write(Html.Raw(l("TeamRoom\'Configure\'Properties\'Title")));

WriteLiteral("</h3>\r\n<div");

WriteLiteral(" id=\"teamroom_properties_configurator\"");

WriteLiteral(" class=\"section-body\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            Write(Html.Raw(l("TeamRoom\'Configure\'Properties\'Intro\'Body")));

WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"property-group\"");

WriteLiteral(">\r\n\t\t<form");

WriteLiteral(" id=\"edit\"");

WriteLiteral(" name=\"edit\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" id=\"configure_teamroom\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"title-group property-group\"");

WriteLiteral(">\r\n\t\t\t\t\t<label");

WriteLiteral(" name=\"title_label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

            Write(l("ColumnHeading\'Title"));

WriteLiteral(": <span");

WriteLiteral(" class=\"required\"");

WriteLiteral(">*</span>\r\n\t\t\t\t\t</label>\r\n\t\t\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" name=\"name\"");

WriteLiteral(" id=\"name\"");

            WriteAttribute("value", Tuple.Create(" value=\"", 751), Tuple.Create("\"", 781)
            
            #line 27 "..\..\Views\TeamRoom\ConfigureProperties.cshtml"
, Tuple.Create(Tuple.Create("", 759), Tuple.Create<System.Object, System.Int32>(teamRoomSummary.Title
            
            #line default
            #line hidden
, 759), false)
);

WriteLiteral(" ");

            Write(Html.Raw(track(teamRoomSummary.Title)));

WriteLiteral(">\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"property-group\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            Write(Html.Partial("_scope-filter", new ViewDataDictionary{
                    {"teamRoomSummary", teamRoomSummary},
                    {"currentCustomerName", currentCustomerName},
                    {"valueStreams", valueStreams}
                }));

WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div");

WriteLiteral(" class=\"showreports-group\"");

WriteLiteral(">\r\n\t\t\t\t\t<label>");

            Write(l("TeamRoom\'Preferences"));

WriteLiteral(":</label>\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"teamroom-preferences\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<input");

WriteLiteral(" id=\"ShowReportByWorkItemCount\"");

WriteLiteral(" type=\"checkbox\"");

            WriteAttribute("checked", Tuple.Create(" checked=\"", 1259), Tuple.Create("\"", 1332)
            
            #line 42 "..\..\Views\TeamRoom\ConfigureProperties.cshtml"
, Tuple.Create(Tuple.Create("", 1269), Tuple.Create<System.Object, System.Int32>(teamRoomSummary.ShowReportByWorkItemCount ? "checked" : null
            
            #line default
            #line hidden
, 1269), false)
);

WriteLiteral("> ");

            Write(l("Checkbox\'ByCount"));

WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div");

WriteLiteral(" class=\"description-group\"");

WriteLiteral(">\r\n\t\t\t\t\t<label");

WriteLiteral(" name=\"description_label\"");

WriteLiteral(" for=\"description\"");

WriteLiteral(">");

            Write(l("ColumnHeading\'Description"));

WriteLiteral(":</label>\r\n\t\t\t\t\t<textarea");

WriteLiteral(" name=\"description\"");

WriteLiteral(" id=\"teamRoom-description\"");

WriteLiteral(" ");

            Write(Html.Raw(track(teamRoomSummary.Description)));

WriteLiteral(">");

            Write(teamRoomSummary.Description);

WriteLiteral("</textarea>\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"property-group action\"");

WriteLiteral(">\r\n\t\t\t\t\t<button");

WriteLiteral(" id=\"save\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

            Write(l("Button\'Save"));

WriteLiteral("</button>\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"actions standard-btn\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<a");

            WriteAttribute("href", Tuple.Create(" href=\"", 1842), Tuple.Create("\"", 1897)
            
            #line 60 "..\..\Views\TeamRoom\ConfigureProperties.cshtml"
, Tuple.Create(Tuple.Create("", 1849), Tuple.Create<System.Object, System.Int32>(Url.Action("Show", new {id=teamRoomSummary.ID})
            
            #line default
            #line hidden
, 1849), false)
);

WriteLiteral(">");

            Write(l("Button\'Cancel"));

WriteLiteral("</a>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</form>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\tvar initialData = {\r\n\t\tisKanban: ");

            Write(json(teamRoomSummary.IsKanban));

WriteLiteral(@",
		richTextData: {
			textareaId: 'teamRoom-description',
			maxHeight: '4em',
			cssUrl: '");

            Write(Html.Raw(ElviRa.Web.Helpers.PathHelpers.CssPath("tinymce_overrides.css")));

WriteLiteral(@"',
		},
		richTextReferencesData: {
			search: '");

            Write(Url.Action("Search", "Mention"));

WriteLiteral("\',\r\n\t\t\tthreadedBaseAsset: \'");

            Write(Url.Action("ThreadedBaseAsset", "Mention"));

WriteLiteral(@"'
		},
		formData: {
			method: 'post',
			action: '");

            Write(Url.Action("Update", new { id = teamRoomSummary.ID }));

WriteLiteral(@"'
		},
		teamFlowData: {
			kanbanDescription: '");

            Write(l("Kanban\'Description"));

WriteLiteral("\',\r\n\t\t\titerationDescription: \'");

            Write(l("Iteration\'Description"));

WriteLiteral(@"'
		},
		mountElement: document.querySelectorAll('form#edit')
	}
	V1Next.entryPoints.TeamRoom.configureProperties(initialData);
</script>
");

        }
    }
}
#pragma warning restore 1591
