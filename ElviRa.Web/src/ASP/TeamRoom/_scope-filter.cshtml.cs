namespace ASP
{
    using System;
    using System.Collections.Generic;
    
    #line 1 "TeamRoom/_scope-filter.cshtml"
    
    #line default
    #line hidden
    
    #line 2 "TeamRoom/_scope-filter.cshtml"
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 4 "TeamRoom/_scope-filter.cshtml"
    using ElviRa.Web.Models.Room;
    
    #line default
    #line hidden
    using ElviRa.Web.Models.TeamRoom;
    
    #line 3 "TeamRoom/_scope-filter.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    #line 1 "TeamRoom/_scope-filter.cshtml"
    using V1Mvc = System.Web.Mvc;
    
    #line default
    #line hidden
    
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/_scope-filter.cshtml")]
    public partial class _Views_TeamRoom__scope_filter_cshtml : RazorViewPage<dynamic> {
        public override void Execute() {
            
            #line 9 "TeamRoom/_scope-filter.cshtml"
  
	var teamRoomSummary = (TeamRoomSummaryViewModel)ViewData["teamRoomSummary"];
	var currentCustomerName = (string)ViewData["currentCustomerName"];
	var memberSuggesterId = unique();
	var defaultCustomerSuggeseterId = unique();
	var currentValueStreamOid = teamRoomSummary.ValueStreamOid;
	var valueStreams = (IEnumerable<ElviRa.Web.Models.ValueStream>)ViewData["valueStreams"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"project-navigator\"");

WriteLiteral(" style=\"min-height:770px!important\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"navigation-view tree-panel\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"view\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"project-tree-group\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" id=\"project_tree\"");

WriteLiteral(" data-src=\"");

            
            #line 20 "TeamRoom/_scope-filter.cshtml"
             Write(Url.Action("Tree", "Project", new { projectOid = teamRoomSummary.ScopeOid }));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"loading\"");

WriteLiteral(">");

            
            #line 21 "TeamRoom/_scope-filter.cshtml"
                                                                      Write(l("ProjectNavigator'TreePanel'Wait"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" id=\"project_tree_filters\"");

WriteLiteral(">\r\n\t\t\t\t<input");

WriteLiteral(" name=\"project\"");

WriteAttribute("value", Tuple.Create(" value=\"", 810), Tuple.Create("\"", 843)
            
            #line 25 "TeamRoom/_scope-filter.cshtml"
       , Tuple.Create(Tuple.Create("", 818), Tuple.Create<System.Object, System.Int32>(teamRoomSummary.ScopeOid
, 818), false)
);

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" ");

            
            #line 25 "TeamRoom/_scope-filter.cshtml"
                                                                   Write(Html.Raw(track(teamRoomSummary.ScopeOid)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\r\n\t\t\t\t<div");

WriteLiteral(" id=\"team-flow\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t\t\t\t<label>");

            
            #line 28 "TeamRoom/_scope-filter.cshtml"
                          Write(l("Team'Flow"));

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n\t\t\t\t\t<div");

WriteLiteral(" id=\"team-flow-toggle\"");

WriteLiteral(" class=\"v1-switcher\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<input");

WriteLiteral(" id=\"team-flow-checky\"");

WriteLiteral(" class=\"checky\"");

WriteLiteral(" name=\"isKanban\"");

WriteLiteral(" ");

            
            #line 30 "TeamRoom/_scope-filter.cshtml"
                    Write(Html.Raw(teamRoomSummary.IsKanban ? "checked='checked'" : ""));

            
            #line default
            #line hidden
WriteLiteral(" type=\"checkbox\" ");

            
            #line 30 "TeamRoom/_scope-filter.cshtml"
                                                                                     Write(Html.Raw(track(teamRoomSummary.IsKanban)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t\t\t\t<label");

WriteLiteral(" class=\"checky-label\"");

WriteLiteral(" for=\"team-flow-checky\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"background-changer\"");

WriteLiteral(" data-option-one=\"");

            
            #line 32 "TeamRoom/_scope-filter.cshtml"
                                                                                                                       Write(l("V1Switcher'TeamFlow'Option'One"));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" data-option-two=\"");

            
            #line 32 "TeamRoom/_scope-filter.cshtml"
                                                                                                                                                         Write(l("V1Switcher'TeamFlow'Option'Two"));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("></span>\r\n\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"switch\"");

WriteLiteral("></span>\r\n\t\t\t\t\t\t</label>\r\n\t\t\t\t\t</div>\r\n");

            
            #line 35 "TeamRoom/_scope-filter.cshtml"
					if (teamRoomSummary.IsKanban) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 36 "TeamRoom/_scope-filter.cshtml"
                                                Write(l("Kanban'Description"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 37 "TeamRoom/_scope-filter.cshtml"
					}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 39 "TeamRoom/_scope-filter.cshtml"
					if (!teamRoomSummary.IsKanban) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 40 "TeamRoom/_scope-filter.cshtml"
                                                 Write(l("Iteration'Description"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 41 "TeamRoom/_scope-filter.cshtml"
					}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</div>\r\n\r\n\t\t\t\t<div");

WriteLiteral(" id=\"filter_dropdowns\"");

WriteLiteral(" data-src=\"");

            
            #line 44 "TeamRoom/_scope-filter.cshtml"
                       Write(Url.Action("Dropdowns", "TeamRoom"));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n");

            
            #line 45 "TeamRoom/_scope-filter.cshtml"
					Html.RenderAction("Dropdowns", "TeamRoom", new { scopeOid = teamRoomSummary.ScopeOid, programOid = teamRoomSummary.ProgramOid, scheduleOid = teamRoomSummary.ScheduleOid, teamOid = teamRoomSummary.TeamOid, defaultScopeOid = teamRoomSummary.DefaultScopeOid, filterByOwner = false, filterByTeam = teamRoomSummary.FilterByTeam, isKanban = teamRoomSummary.IsKanban });

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div");

WriteLiteral(" id=\"default-customer-filter\"");

WriteLiteral(">\r\n\t\t\t\t\t<label");

WriteLiteral(" class=\"default-customer customer-lookup\"");

WriteLiteral(" name=\"default_customer_label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

            
            #line 49 "TeamRoom/_scope-filter.cshtml"
                   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("member", "", "asset-icon")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t\t\t\t");

            
            #line 51 "TeamRoom/_scope-filter.cshtml"
                       Write(l("Dropdown'DefaultCustomer"));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t\t\t\t\t</span>\r\n\t\t\t\t\t</label>\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"add-team-btn\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

            
            #line 53 "TeamRoom/_scope-filter.cshtml"
                   Write(Html.Partial("_asset-lookup", new ViewDataDictionary
					{
						{ "lookupType", "single" },
						{ "lookupId", memberSuggesterId },
						{ "uiInputId", defaultCustomerSuggeseterId },
						{ "inputId", "defaultCustomer" },
						{ "name", "defaultCustomer"}
					}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 61 "TeamRoom/_scope-filter.cshtml"
                                                Write(l("TeamRoom'Configure'DefaultCustomerDescription"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t\t</div>\r\n");

            
            #line 63 "TeamRoom/_scope-filter.cshtml"
				if (valueStreams != null) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"value-stream-filter\"");

WriteLiteral(" class=\"filter\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<label");

WriteLiteral(" class=\"value-stream\"");

WriteLiteral(">\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t<span>\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 68 "TeamRoom/_scope-filter.cshtml"
                           Write(l("AttributeDefinition'ValueStream'Release"));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t\t\t\t\t\t\t</span>\r\n\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t<select");

WriteLiteral(" name=\"valueStream\"");

WriteLiteral(" ");

            
            #line 71 "TeamRoom/_scope-filter.cshtml"
                Write(Html.Raw(track(currentValueStreamOid)));

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t\t\t\t\t<option");

WriteLiteral(" value=\"\"");

WriteAttribute("selected", Tuple.Create(" selected=\"", 3385), Tuple.Create("\"", 3439)
            
            #line 72 "TeamRoom/_scope-filter.cshtml"
                     , Tuple.Create(Tuple.Create("", 3396), Tuple.Create<System.Object, System.Int32>(String.IsNullOrEmpty(currentValueStreamOid)
            
            #line default
            #line hidden
, 3396), false)
);

WriteLiteral(">");

            
            #line 72 "TeamRoom/_scope-filter.cshtml"
                                                                                                            Write(l("TeamRoom'Configure'SelectValueStream"));

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 73 "TeamRoom/_scope-filter.cshtml"
							foreach (var vs in valueStreams) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 3570), Tuple.Create("\"", 3594)
            
            #line 74 "TeamRoom/_scope-filter.cshtml"
                 , Tuple.Create(Tuple.Create("", 3578), Tuple.Create<System.Object, System.Int32>(vs.Oid
            
            #line default
            #line hidden
, 3578), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 3595), Tuple.Create("\"", 3646)
            
            #line 74 "TeamRoom/_scope-filter.cshtml"
      , Tuple.Create(Tuple.Create("", 3606), Tuple.Create<System.Object, System.Int32>(currentValueStreamOid == vs.Oid
            
            #line default
            #line hidden
, 3606), false)
);

WriteLiteral(">");

            
            #line 74 "TeamRoom/_scope-filter.cshtml"
                                                                                  Write(vs.Name);

            
            #line default
            #line hidden
WriteLiteral("</option>\r\n");

            
            #line 75 "TeamRoom/_scope-filter.cshtml"
							}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t</select>\r\n\t\t\t\t\t\t<div");

WriteLiteral(" class=\"description\"");

WriteLiteral(">");

            
            #line 77 "TeamRoom/_scope-filter.cshtml"
                                                Write(l("TeamRoom'Configure'ValueStreamDescription"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t\t\t</div>\r\n");

            
            #line 79 "TeamRoom/_scope-filter.cshtml"
				}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t\tV1.Uses(\"V1.AssetLookup\");\r\n\t\t$(function(){\r\n\t\t\tV1Next.entryPoints.ProjectNav" +
"igator.TreePanel.initialize();\r\n\t\t\tV1Next.entryPoints.ProjectNavigator.TreeP" +
"anel.show();\r\n\t\t\tvar inputElement = $(\'input[name=\"defaultCustomer\"]\');\r\n\r\n\t\t" +
"\tvar lookupOptions = {};\r\n\t\t\tlookupOptions.lookupType = \'single\';\r\n\t\t\tlook" +
"upOptions.assetType = \'Member\';\r\n\t\t\tlookupOptions.showSuggestions = true;\r\n\t" +
"\t\tlookupOptions.allowUnassigned = false;\r\n\t\t\tlookupOptions.allowAny = false" +
";\r\n\t\t\tlookupOptions.showMyself = true;\r\n\t\t\tlookupOptions.validvaluesfilter" +
" = \"Scopes=\'");

            
            #line 92 "TeamRoom/_scope-filter.cshtml"
          Write(teamRoomSummary.ScopeOid);

            
            #line default
            #line hidden
WriteLiteral("\';AssetState!=\'Closed\'\";\r\n\r\n\t\t\tvar customerName= ");

            
            #line 94 "TeamRoom/_scope-filter.cshtml"
                         Write(json(currentCustomerName));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\t\t\tif ((customerName) && customerName.length > 0) {\r\n\t\t\t\tlookupOption" +
"s.currentvalues = [{ \'name\': customerName, \'_oid\': \'");

            
            #line 96 "TeamRoom/_scope-filter.cshtml"
                                                 Write(teamRoomSummary.DefaultCustomerOid);

            
            #line default
            #line hidden
WriteLiteral("\' }];\r\n\t\t\t\tinputElement.val(\'");

            
            #line 97 "TeamRoom/_scope-filter.cshtml"
                           Write(teamRoomSummary.DefaultCustomerOid);

            
            #line default
            #line hidden
WriteLiteral("\');\r\n\t\t\t}\r\n\r\n\t\t\tV1.AssetLookup($id(\'");

            
            #line 100 "TeamRoom/_scope-filter.cshtml"
                          Write(memberSuggesterId);

            
            #line default
            #line hidden
WriteLiteral("\'), lookupOptions)\r\n\t\t\t\t.on(\"selection-changed\", function (model, collect" +
"ion) {\r\n\t\t\t\t\tvar oid = collection.pluck(\"_oid\")[0];\r\n\t\t\t\t\tinputElement.val" +
"(oid ? oid : \'\');\r\n\t\t\t\t});\r\n\t\t});\r\n\t</script>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
