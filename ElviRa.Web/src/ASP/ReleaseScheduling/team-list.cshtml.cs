#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Collections.Generic;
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
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.ReleasePlanning;
    using ElviRa.Web.Models.Tags;
    
    #line 1 "..\..\Views\ReleaseScheduling\team-list.cshtml"
    
    #line default
    #line hidden
    using System.Security.Claims;
    using System.Web.Http;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/team-list.cshtml")]
    public class _Views_ReleaseScheduling_team_list_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_ReleaseScheduling_team_list_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\ReleaseScheduling\team-list.cshtml"
  
    var scope = (string)ViewData["scope"];
    var teamSummaries = (IList<ITeamWorkAdapter>)ViewData["details"];
    var lookupContainerId = unique();
    var addTeamMountId = unique();
    var addTeamLouId = unique();
    var teamListId = unique();
    var teamFilters = (string)ViewData["teamFilters"];
    var emptyTeams = (IEnumerable<EmptyTeamWorkAdapter>)ViewData["unassignedTeams"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div class=\"team-list\">\r\n\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 523), Tuple.Create("\"", 542)
            
            #line 12 "..\..\Views\ReleaseScheduling\team-list.cshtml"
, Tuple.Create(Tuple.Create("", 528), Tuple.Create<System.Object, System.Int32>(teamListId
            
            #line default
            #line hidden
, 528), false)
);

WriteLiteral(" class=\"team-summaries\">\r\n");

            
            #line 13 "..\..\Views\ReleaseScheduling\team-list.cshtml"
         foreach (var summary in teamSummaries) {
            
            #line default
            #line hidden
            
            #line 13 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                      Html.RenderAction("TeamSummary", new { team = summary }); 
            
            #line default
            #line hidden
            
            #line 13 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                                                                               }

            
            #line default
            #line hidden
WriteLiteral("\t\t");

            
            #line 14 "..\..\Views\ReleaseScheduling\team-list.cshtml"
         foreach (var t in emptyTeams) {
            
            #line default
            #line hidden
            
            #line 14 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                       Html.RenderAction("EmptyTeamSummary", new { oidToken = t.OidToken, name = t.Name }); 
            
            #line default
            #line hidden
            
            #line 14 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                                                                                                        }

            
            #line default
            #line hidden
WriteLiteral("\t</div>\r\n\t<div class=\"add-team-btn\">\r\n\t\t<a");

WriteAttribute("title", Tuple.Create(" title=\"", 872), Tuple.Create("\"", 920)
            
            #line 16 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                     , Tuple.Create(Tuple.Create("", 880), Tuple.Create<System.Object, System.Int32>(l("ReleaseScheduling'Link'Find Team")
            
            #line default
            #line hidden
, 880), false)
);

WriteLiteral(" class=\"quick-action-text default-action\"");

WriteAttribute("id", Tuple.Create(" id=\"", 962), Tuple.Create("\"", 987)
            
            #line 16 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                                                                                             , Tuple.Create(Tuple.Create("", 967), Tuple.Create<System.Object, System.Int32>(addTeamLouId
            
            #line default
            #line hidden
, 967), false)
);

WriteLiteral(">");

            
            #line 16 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                                                                                                                                            Write(l("ReleaseScheduling'Link'Find Team"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 1041), Tuple.Create("\"", 1071)
            
            #line 17 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                      , Tuple.Create(Tuple.Create("", 1046), Tuple.Create<System.Object, System.Int32>(lookupContainerId
            
            #line default
            #line hidden
, 1046), false)
);

WriteLiteral(" class=\"lookup-container\"");

WriteLiteral(" data-team-filter=\"");

            
            #line 17 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                                                                            Write(teamFilters);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 1143), Tuple.Create("\"", 1169)
            
            #line 18 "..\..\Views\ReleaseScheduling\team-list.cshtml"
                        , Tuple.Create(Tuple.Create("", 1148), Tuple.Create<System.Object, System.Int32>(addTeamMountId
            
            #line default
            #line hidden
, 1148), false)
);

WriteLiteral(" class=\"lookup-mount\"");

WriteLiteral("></div>\r\n\t\t\t<a class=\"clear-item\"></a>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n");

        }
    }
}

#pragma warning restore 1591
