namespace ASP
{
    #line 1 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
    using System;
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using MvcContrib;
    
    #line 2 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
    using Newtonsoft.Json;
    
    #line default
    #line hidden
    using ElviRa.Web;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Models;
    using static ElviRa.Web.Security;
    using ElviRa.Web.Services;
    using ElviRa.Web.Settings;
    using ElviRa.Web.Util;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/_team-summary-bars.cshtml")]
    public class _Views_ReleaseScheduling__team_summary_bars_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        #line hidden
        public _Views_ReleaseScheduling__team_summary_bars_cshtml()
        {
        }
        public override void Execute()
        {
            
WriteLiteral("\r\n");

            
            #line 4 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
  
	var estimateProgressBar = (ITeamWorkProgressBar)ViewData["estimateProgressBar"];
	var swagProgressBar = (ITeamWorkProgressBar)ViewData["swagProgressBar"];
	var estimateHover = estimateProgressBar.RelativePercentage > 0 ? JsonConvert.SerializeObject(ViewData["estimateHover"]) : null;
	var swagHover = swagProgressBar.RelativePercentage > 0 ? JsonConvert.SerializeObject(ViewData["swagHover"]) : null;
	
            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"swag-data\"");

WriteLiteral(" data-hover=\"");


            
            #line 16 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                Write(swagHover);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" style=\"");

WriteLiteral("position:");

WriteLiteral(" ");

WriteLiteral("relative;");

WriteLiteral(" ");

WriteLiteral("width:");

WriteLiteral(" ");


            
            #line 18 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                   Write(PercentageCalculator.Css(swagProgressBar.RelativePercentage*100));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\r\n");


            
            #line 20 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
		 	if(swagProgressBar.TimeIndicator != null && swagProgressBar.TimeIndicator.Position != String.Empty && swagProgressBar.RelativePercentage > 0)
			{
		 		
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"timeIndicator\"");

WriteLiteral(" style=\"");

WriteLiteral("padding-left:");


            
            #line 22 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                             Write(swagProgressBar.TimeIndicator.Position);

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"icon\"");

WriteLiteral("></span>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n");


            
            #line 25 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
			}
			
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" class=\"team-progress-bar closed-swag\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 26 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.ClosedPercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t</div><div");

WriteLiteral(" class=\"team-progress-bar other-swag\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 27 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.OtherPercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t</div><div");

WriteLiteral(" class=\"team-progress-bar active-swag\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 28 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.ActivePercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t</div><div");

WriteLiteral(" class=\"team-progress-bar future-swag\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 29 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.FuturePercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t</div><div");

WriteLiteral(" class=\"team-progress-bar under-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 30 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.UnderTarget));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t</div><div");

WriteLiteral(" class=\"team-progress-bar team-capacity-overage\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 31 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(swagProgressBar.OverTarget));

            
            #line default
            #line hidden
WriteLiteral("%;margin-left:");


            
            #line 31 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                                                                 Write(swagProgressBar.TargetIndicator != null ? swagProgressBar.TargetIndicator.Position : "0");

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div>\r\n\r\n");


            
            #line 33 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
		 	if(swagProgressBar.TargetIndicator != null && swagProgressBar.TargetIndicator.Position != String.Empty)
		 	{
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"target-indicator\"");

WriteLiteral(" style=\"");

WriteLiteral("padding-left:");


            
            #line 34 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                                Write(swagProgressBar.TargetIndicator.Position);

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"icon\"");

WriteLiteral("></span>\r\n\t\t\t</div>\r\n");


            
            #line 36 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
			}
			
            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"estimate-data\"");

WriteLiteral(" data-hover=\"");


            
            #line 41 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                  Write(estimateHover);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" style=\"");

WriteLiteral("position:");

WriteLiteral(" ");

WriteLiteral("relative;");

WriteLiteral(" ");

WriteLiteral("width:");

WriteLiteral(" ");


            
            #line 42 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                   Write(PercentageCalculator.Css(estimateProgressBar.RelativePercentage*100));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n");


            
            #line 43 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
			if(estimateProgressBar.TimeIndicator != null && estimateProgressBar.TimeIndicator.Position != String.Empty && estimateProgressBar.RelativePercentage > 0)
			{
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"timeIndicator\"");

WriteLiteral(" style=\"");

WriteLiteral("padding-left:");


            
            #line 45 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                             Write(estimateProgressBar.TimeIndicator.Position);

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"icon\"");

WriteLiteral("></span>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n");


            
            #line 48 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
			}
		
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" class=\"team-progress-bar closed-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 49 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.ClosedPercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div><div");

WriteLiteral(" class=\"team-progress-bar other-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 50 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.OtherPercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div><div");

WriteLiteral(" class=\"team-progress-bar active-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 51 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.ActivePercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div><div");

WriteLiteral(" class=\"team-progress-bar future-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 52 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.FuturePercentage));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div><div");

WriteLiteral(" class=\"team-progress-bar under-estimate\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 53 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.UnderTarget));

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div><div");

WriteLiteral(" class=\"team-progress-bar team-capacity-overage\"");

WriteLiteral(" style=\"");

WriteLiteral("width:");


            
            #line 54 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                       Write(PercentageCalculator.Css(estimateProgressBar.OverTarget));

            
            #line default
            #line hidden
WriteLiteral("%;margin-left:");


            
            #line 54 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                                                                    Write(estimateProgressBar.TargetIndicator != null ? estimateProgressBar.TargetIndicator.Position : "0");

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral("></div>\r\n\r\n");


            
            #line 56 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
		 	if(estimateProgressBar.TargetIndicator != null && estimateProgressBar.TargetIndicator.Position != String.Empty)
		 	{
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"target-indicator\"");

WriteLiteral(" style=\"");

WriteLiteral("padding-left:");


            
            #line 57 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
                                                Write(estimateProgressBar.TargetIndicator.Position);

            
            #line default
            #line hidden
WriteLiteral("%\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"icon\"");

WriteLiteral("></span>\r\n\t\t\t</div>\r\n");


            
            #line 59 "..\..\Views\ReleaseScheduling\_team-summary-bars.cshtml"
			}
			
            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
