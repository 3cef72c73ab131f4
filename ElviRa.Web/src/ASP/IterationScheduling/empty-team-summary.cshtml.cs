namespace ASP {
    using System;
    using System.Dynamic;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using System.Web.Routing;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    
    #line 3 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    using ElviRa.Web.Models.IterationScheduling;
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/IterationScheduling/empty-team-summary.cshtml")]
    public class _Views_IterationScheduling_empty_team_summary_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_IterationScheduling_empty_team_summary_cshtml() {
        }
        public override void Execute() {
            
            #line 10 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
  
     String teamOid = (String) ViewData["teamOid"]; 
     String teamTitle = (String) ViewData["teamTitle"];
     String iconId = unique();

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");



WriteLiteral("<div");

WriteLiteral(" class=\"team-box team-dropzone empty-team-summary\"");

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 185), Tuple.Create("\"", 205)
, Tuple.Create(Tuple.Create("", 197), Tuple.Create<System.Object, System.Int32>(teamOid
            
            #line 14 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                                                               , 197), false)
);

WriteLiteral(" _v1_type=\"Team\"");

WriteLiteral("\r\n\t dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n\t dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})\"");

WriteLiteral("\r\n\t ondragdrop=\"V1Next.entryPoints.IterationScheduling.DragDropTeamAndTimebox(this,drag)\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"team-box-team-name-container\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"team-box-team-name asset-hover\"");

WriteLiteral(" data-hoverhref=\"");

            
            #line 19 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                                                                                   Write(UrlResolver.HoverPath(teamOid));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">");

            
            #line 19 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                                                                                                                        Write(teamTitle);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"team-box-team-summary-container\"");

WriteLiteral(">\r\n\t\t<span");

WriteAttribute("id", Tuple.Create(" id=\"", 711), Tuple.Create("\"", 724)
            
            #line 21 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
             , Tuple.Create(Tuple.Create("", 716), Tuple.Create<System.Object, System.Int32>(iconId
            
            #line 21 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                   , 716), false)
);

WriteLiteral(" class=\"icon-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 22 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
       Write(Html.Partial("_icon", new IconModel("alert", l("ReleaseScheduling'New Team Assignment"))));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</span>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1Next.entryPoints.IterationScheduling.AttachTooltip(\"");

            
            #line 27 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                                                   Write(iconId);

            
            #line default
            #line hidden
WriteLiteral("\", \"");

            
            #line 27 "..\..\Views\IterationScheduling\empty-team-summary.cshtml"
                                                            Write(l("ReleaseScheduling'Tooltip'New Team Assignment"));

            
            #line default
            #line hidden
WriteLiteral("\");\r\n\t});\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
