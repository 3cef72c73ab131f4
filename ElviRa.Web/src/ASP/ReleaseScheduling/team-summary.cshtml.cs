#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Diagnostics.CodeAnalysis;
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
    using StructureMap;
    using StructureMap.Pipeline;
    using ElviRa.Model;
    using static ElviRa.Services;
    using ElviRa.Web;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Models.ReleasePlanning;
    using ElviRa.Web.Models.Tags;
    
    #line 1 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
    
    #line default
    #line hidden
    using System.Security.Claims;
    using System.Web.Http;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/team-summary.cshtml")]
    public class _Views_ReleaseScheduling_team_summary_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_ReleaseScheduling_team_summary_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
  
    var team = (ITeamWorkAdapter)ViewData["team"];
    var estimateProgressBar = (ITeamWorkProgressBar)ViewData["estimateProgressBar"];
    var swagProgressBar = (ITeamWorkProgressBar)ViewData["swagProgressBar"];
    var isActiveFilter = (bool)ViewData["isActiveFilter"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteAttribute("class", Tuple.Create(" class=\"", 399), Tuple.Create("\"", 470)
            
            #line 9 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
           , Tuple.Create(Tuple.Create("", 407), Tuple.Create("team-box", 407), true)
            
            #line 9 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
            , Tuple.Create(Tuple.Create(" ", 415), Tuple.Create<System.Object, System.Int32>(isActiveFilter ? "active-team" : null
            
            #line default
            #line hidden
, 416), false)
            
            #line 9 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
                                           , Tuple.Create(Tuple.Create(" ", 456), Tuple.Create("team-dropzone", 457), true)
);

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 471), Tuple.Create("\"", 499)
            
            #line 10 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
 , Tuple.Create(Tuple.Create("", 483), Tuple.Create<System.Object, System.Int32>(team.OidToken
            
            #line default
            #line hidden
, 483), false)
);

WriteLiteral(" _v1_type=\"Team\"");

WriteLiteral("\r\n\t dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n\t dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true,Epic:true})\"");

WriteLiteral("\r\n\t ondragmarktarget=\"V1Next.entryPoints.ReleaseScheduling.DragMarkTarget(marking, drag)\"");

WriteLiteral("\r\n\t ondragdrop=\"V1Next.entryPoints.ReleaseScheduling.DragDropTeamAndScope(this,drag)\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"team-box-team-name-container\"");

WriteLiteral(">\r\n\t\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 925), Tuple.Create("\"", 1025)
            
            #line 19 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
, Tuple.Create(Tuple.Create("", 933), Tuple.Create("team-name", 933), true)
            
            #line 19 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
                          , Tuple.Create(Tuple.Create(" ", 942), Tuple.Create<System.Object, System.Int32>(team.OidToken != "NULL"? "asset-hover" : ""
            
            #line default
            #line hidden
, 943), false)
            
            #line 19 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
                                                                    , Tuple.Create(Tuple.Create(" ", 990), Tuple.Create<System.Object, System.Int32>(team.IsClosed ? "closed" : null
            
            #line default
            #line hidden
, 991), false)
);

WriteLiteral(" data-hoverhref=\"");

            
            #line 19 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
                                                                                                              Write(UrlResolver.HoverPath(team.OidToken));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">");

            
            #line 19 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
                                                                                                                                               Write(team.Name);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\r\n");

WriteLiteral("\t\t");

            
            #line 21 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
   Write(Html.Partial("_team-summary-bars", new ViewDataDictionary {
                { "estimateProgressBar", estimateProgressBar },
                { "swagProgressBar", swagProgressBar },
                { "estimateHover", ViewData["estimateHover"] },
                { "swagHover", ViewData["swagHover"] },
            }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t</div>\r\n\r\n\t<div");

WriteLiteral(" class=\"team-box-team-summary-container\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"team-total-swag swag-data\"");

WriteAttribute("title", Tuple.Create(" title=\"", 1474), Tuple.Create("\"", 1551)
            
            #line 31 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
, Tuple.Create(Tuple.Create("", 1482), Tuple.Create<System.Object, System.Int32>(f(l("ScheduleBucket`Team`Hover`Swag`Help"), new object[] { team.CurrentScopeSwag })
            
            #line default
            #line hidden
, 1482), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 33 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
       Write(team.CurrentScopeSwag.ToString("F0") + " " + l("Swag"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"team-total-estimate estimate-data\"");

WriteAttribute("title", Tuple.Create(" title=\"", 1677), Tuple.Create("\"", 1762)
            
            #line 38 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
, Tuple.Create(Tuple.Create("", 1685), Tuple.Create<System.Object, System.Int32>(f(l("ScheduleBucket`Team`Hover`Estimate`Help"), new object[] { team.CurrentScopeEstimate })
            
            #line default
            #line hidden
, 1685), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 40 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
       Write(team.CurrentScopeEstimate.ToString("F0") + " " + l("Unit'Estimate'Short"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n");

            
            #line 46 "..\..\Views\ReleaseScheduling\team-summary.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}

#pragma warning restore 1591
