namespace ASP {
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using System.Web.Routing;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    
    
    #line 3 "..\..\Views\IterationScheduling\bucket.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\IterationScheduling\bucket.cshtml"
    using System.Linq;
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\IterationScheduling\bucket.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\IterationScheduling\bucket.cshtml"
    using ElviRa.Web.Models.IterationScheduling;
    using SummaryInfo = ElviRa.Web.Models.IterationScheduling.SummaryInfo;
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\IterationScheduling\bucket.cshtml"
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\IterationScheduling\bucket.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/IterationScheduling/bucket.cshtml")]
    public class _Views_IterationScheduling_bucket_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        public _Views_IterationScheduling_bucket_cshtml() {
        }

        public override void Execute() {
            
            #line 12 "..\..\Views\IterationScheduling\bucket.cshtml"
  
    BucketViewModel bucket = (BucketViewModel) ViewData["bucket"];
   
    bool isActiveFilter = (bool)ViewData["isActiveFilter"];
    bool isActiveTeamFilter = (bool)ViewData["isActiveTeamFilter"];

    SummaryInfo si = (SummaryInfo) ViewData["summaryInfo"];

    bool isTeamVisible = (bool) ViewData["isTeamVisible"];

    IterationSchedulingUIState uiState = (IterationSchedulingUIState) ViewData["uiState"];

    bool isExpanded = uiState.expanded.Contains(bucket.OidToken + "/TeamList");

    string classActiveTimebox = ((isActiveFilter && !isActiveTeamFilter) ? "active-timebox" : null);
    string classActiveTeamParentTimebox = ((isActiveFilter & isActiveTeamFilter) ? "active-team-parent-timebox active-timebox" : null);

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");



WriteLiteral("<div");

WriteAttribute("class", Tuple.Create(" class=\"", 842), Tuple.Create("\"", 928)
, Tuple.Create(Tuple.Create("", 850), Tuple.Create("bucket", 850), true)
, Tuple.Create(Tuple.Create(" ", 856), Tuple.Create("gadget", 857), true)
, Tuple.Create(Tuple.Create("  ", 863), Tuple.Create<System.Object, System.Int32>(classActiveTimebox
            
            #line 27 "..\..\Views\IterationScheduling\bucket.cshtml"
                                    , 865), false)
, Tuple.Create(Tuple.Create(" ", 882), Tuple.Create<System.Object, System.Int32>(bucket.IsClosed ? "closed" : null
            
            #line 27 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                    , 883), false)
, Tuple.Create(Tuple.Create(" ", 900), Tuple.Create<System.Object, System.Int32>(classActiveTeamParentTimebox
            
            #line 27 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                                     , 901), false)
);

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 929), Tuple.Create("\"", 959)
, Tuple.Create(Tuple.Create("", 941), Tuple.Create<System.Object, System.Int32>(bucket.OidToken
            
            #line 27 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                                                                   , 941), false)
);

WriteLiteral(">\r\n\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 968), Tuple.Create("\"", 1000)
, Tuple.Create(Tuple.Create("", 976), Tuple.Create<System.Object, System.Int32>(bucket.IsCurrent ? "current-sprint" : null
            
            #line 28 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                              , 976), false)
);

WriteLiteral("></div>\r\n\t<div");

WriteLiteral(" class=\"timebox-dropzone\"");

WriteAttribute("_v1_asset", Tuple.Create("\r\n\t\t _v1_asset=\"", 1040), Tuple.Create("\"", 1074)
, Tuple.Create(Tuple.Create("", 1056), Tuple.Create<System.Object, System.Int32>(bucket.OidToken
            
            #line 29 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                   , 1056), false)
);

WriteLiteral(" _v1_type=\"Timebox\"");

WriteLiteral("\r\n\t\t dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n\t\t dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})\"");

WriteLiteral("\r\n\t\t ondragmarktarget=\"V1Next.entryPoints.IterationScheduling.DragMarkTarget(marking, drag)\"");

WriteLiteral("\r\n\t\t ondragdrop=\"V1Next.entryPoints.IterationScheduling.DragDropTimebox(this,drag)\"");

WriteLiteral(">\r\n\r\n\r\n\t\t<div");

WriteLiteral(" class=\"box\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"timebox-summary\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

            
            #line 36 "..\..\Views\IterationScheduling\bucket.cshtml"
                      if(isTeamVisible) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<div");

WriteLiteral(" class=\"details-header team-header\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t<span");

WriteAttribute("class", Tuple.Create(" class=\"", 1625), Tuple.Create("\"", 1677)
, Tuple.Create(Tuple.Create("", 1633), Tuple.Create("expander", 1633), true)
, Tuple.Create(Tuple.Create(" ", 1641), Tuple.Create<System.Object, System.Int32>((isExpanded ? "open" : null)
            
            #line 38 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                   , 1642), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 39 "..\..\Views\IterationScheduling\bucket.cshtml"
                           Write(Html.Partial("_icon",new IconModel("circle-minus","Collapse")));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 40 "..\..\Views\IterationScheduling\bucket.cshtml"
                           Write(Html.Partial("_icon",new IconModel("circle-plus","Expand")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t</span>\r\n\t\t\t\t\t\t</div>\r\n");

            
            #line 43 "..\..\Views\IterationScheduling\bucket.cshtml"
				  } 	

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"summary\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 1904), Tuple.Create("\"", 1975)
, Tuple.Create(Tuple.Create("", 1912), Tuple.Create("summary-title", 1912), true)
, Tuple.Create(Tuple.Create(" ", 1925), Tuple.Create<System.Object, System.Int32>((bucket.OidToken != "NULL"?"asset-hover":"")
            
            #line 45 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                 , 1926), false)
);

WriteLiteral(" data-hoverhref=\"");

            
            #line 45 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                                     Write(UrlResolver.HoverPath(bucket.OidToken));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">");

            
            #line 45 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                                                             Write(bucket.Title);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t\t\t    <div");

WriteLiteral(" class=\"summary-label\"");

WriteLiteral(">");

            
            #line 46 "..\..\Views\IterationScheduling\bucket.cshtml"
                                  Write(bucket.BeginDate.ToString());

            
            #line default
            #line hidden
WriteLiteral(" ");

            
            #line 46 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                             if (!bucket.EndDate.IsNull)
                                                                  {

            
            #line default
            #line hidden
            
            #line 47 "..\..\Views\IterationScheduling\bucket.cshtml"
                                            Write(" - " + bucket.EndDate.ToString(-1));

            
            #line default
            #line hidden
            
            #line 48 "..\..\Views\IterationScheduling\bucket.cshtml"
									  }

            
            #line default
            #line hidden
WriteLiteral(" ");

            
            #line 49 "..\..\Views\IterationScheduling\bucket.cshtml"
                  if (bucket.IsClosed) {

            
            #line default
            #line hidden
            
            #line 50 "..\..\Views\IterationScheduling\bucket.cshtml"
                                 Write("(" + l("Closed") + ")");

            
            #line default
            #line hidden
            
            #line 51 "..\..\Views\IterationScheduling\bucket.cshtml"
                  } else if (bucket.IsCurrent) {

            
            #line default
            #line hidden
            
            #line 52 "..\..\Views\IterationScheduling\bucket.cshtml"
                                 Write("(" + l("Label'Current") + ")");

            
            #line default
            #line hidden
            
            #line 53 "..\..\Views\IterationScheduling\bucket.cshtml"
                  }

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t\t\t</div>\r\n");

            
            #line 55 "..\..\Views\IterationScheduling\bucket.cshtml"
               Html.RenderAction("SummaryInfo", new {si = si});

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"details-accordion-container\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"details-accordion\"");

WriteLiteral(">\r\n");

            
            #line 60 "..\..\Views\IterationScheduling\bucket.cshtml"
		  	if(isTeamVisible) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t    <div");

WriteLiteral(" class=\"details-content\"");

WriteLiteral(">\r\n");

            
            #line 62 "..\..\Views\IterationScheduling\bucket.cshtml"
				    if(isExpanded) {
					    TimeboxWithTeamsData timeboxWithTeamsData = uiState.timeboxesWithTeams.Find(timebox => timebox.oidToken == bucket.OidToken);
					    List<string> teamOids = timeboxWithTeamsData != null ? timeboxWithTeamsData.teams.ToList() : null;

            
            #line default
            #line hidden
            
            #line 65 "..\..\Views\IterationScheduling\bucket.cshtml"
           Html.RenderAction("TeamList", new {timebox_oid = bucket.OidToken, teamOidList = teamOids});

            
            #line default
            #line hidden
            
            #line 66 "..\..\Views\IterationScheduling\bucket.cshtml"
				    }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t    </div>\r\n");

            
            #line 68 "..\..\Views\IterationScheduling\bucket.cshtml"
			} else {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t    <div");

WriteLiteral(" class=\"asset-actions\"");

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=", 3146), Tuple.Create("", 3183)
, Tuple.Create(Tuple.Create("", 3157), Tuple.Create<System.Object, System.Int32>(Html.Raw(bucket.OidToken)
            
            #line 69 "..\..\Views\IterationScheduling\bucket.cshtml"
                                                                                            , 3157), false)
);

WriteLiteral(">\r\n");

            
            #line 70 "..\..\Views\IterationScheduling\bucket.cshtml"
               Html.RenderAction("Iteration", new {iteration_oidToken = bucket.OidToken});

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t    </div>\r\n");

            
            #line 72 "..\..\Views\IterationScheduling\bucket.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\t\t</div>\r\n\t</div>\r\n\r\n");

            
            #line 79 "..\..\Views\IterationScheduling\bucket.cshtml"
ScriptSite.Uses("V1.MenuItems");

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
