namespace ASP {
    using Microsoft.CSharp.RuntimeBinder;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web;
    using DomainServices = ElviRa.Web.DomainServices;
    using ElviRa.Web.Util;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/IterationScheduling/_team-summary-bars.cshtml")]
    public class _Views_IterationScheduling__team_summary_bars_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_IterationScheduling__team_summary_bars_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");
 
	var estimateProgressBar = (DomainServices.ITeamWorkProgressBar)ViewData["estimateProgressBar"];  //MODEL - black box from the server
	var hover = ViewData["estimateHover"]; //sent to JS infopop control
	var progressBarId = unique();

WriteLiteral("\r\n\r\n<div id=\"");

#line 8 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
           Write(progressBarId);

#line default
#line hidden
WriteLiteral("\" class=\"estimate-data\">\r\n\t<div style=\"width: ");

#line 9 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                      Write(PercentageCalculator.Css(estimateProgressBar.RelativePercentage * 100.0));

#line default
#line hidden
WriteLiteral("%\">\r\n");

#line 10 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
		if(estimateProgressBar.TimeIndicator != null && estimateProgressBar.TimeIndicator.Position != string.Empty && estimateProgressBar.RelativePercentage > 0 ) {
#line default
#line hidden
WriteLiteral("\t\t\t<div>\r\n\t\t\t\t<div class=\"timeIndicator\" style=\"padding-left:");

#line 12 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                          Write(estimateProgressBar.TimeIndicator.Position);

#line default
#line hidden
WriteLiteral("%\">\r\n\t\t\t\t\t<span class=\"icon\"></span>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n");

#line 15 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
		} else {
#line default
#line hidden
WriteLiteral("\t\t\t<div class=\"no-time-indicator\"></div>\r\n");

#line 17 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
		}
#line default
#line hidden
WriteLiteral("\r\n\t\t");
#line default
#line hidden
WriteLiteral("\r\n\t\t<div class=\"team-progress-bar closed-estimate\" style=\"width: ");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                     Write(PercentageCalculator.Css(estimateProgressBar.ClosedPercentage));

#line default
#line hidden
WriteLiteral("%\"></div><div class=\"team-progress-bar other-estimate\" style=\"width:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                  Write(PercentageCalculator.Css(estimateProgressBar.OtherPercentage));

#line default
#line hidden
WriteLiteral("%\"></div><div class=\"team-progress-bar active-estimate\" style=\"width:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                                                                                        Write(PercentageCalculator.Css(estimateProgressBar.ActivePercentage));

#line default
#line hidden
WriteLiteral("%\"></div><div class=\"team-progress-bar future-estimate\" style=\"width:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                                                                                                                                                                    Write(PercentageCalculator.Css(estimateProgressBar.FuturePercentage));

#line default
#line hidden
WriteLiteral("%\"></div><div class=\"team-progress-bar under-estimate\" style=\"width:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                                                                                                                                                                                                                                            Write(PercentageCalculator.Css(estimateProgressBar.UnderTarget));

#line default
#line hidden
WriteLiteral("%\"></div><div class=\"team-progress-bar team-capacity-overage\" style=\"width:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                              Write(PercentageCalculator.Css(estimateProgressBar.OverTarget));

#line default
#line hidden
WriteLiteral("%;margin-left:");

#line 18 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                	Write((estimateProgressBar.TargetIndicator != null) ? estimateProgressBar.TargetIndicator.Position : "0");

#line default
#line hidden
WriteLiteral("%\"></div>\r\n\r\n");

#line 20 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
		if(estimateProgressBar.TargetIndicator != null && estimateProgressBar.TargetIndicator.Position != string.Empty ) {
#line default
#line hidden
WriteLiteral("\t\t\t<div class=\"target-indicator\" style=\"padding-left:");

#line 21 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                        Write(estimateProgressBar.TargetIndicator.Position);

#line default
#line hidden
WriteLiteral("%\">\r\n\t\t\t\t<span class=\"icon\"></span>\r\n\t\t\t</div>\r\n");

#line 24 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
		}
#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n");

#line 28 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
 if(estimateProgressBar.RelativePercentage > 0) {
#line default
#line hidden
WriteLiteral("\t<script>\r\n\t\t\t\tvar hover = ");

#line 30 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
          Write(attributablejson(hover));

#line default
#line hidden
WriteLiteral(@";
				var popupContent = '<div class=""popup-title"">' + hover.title + '</div>';
				if(hover.target) popupContent += '<div class=""popup-row""><span class=""example-box target-example""></span>' + hover.target + '</div>';
				if(hover.total) popupContent += '<div class=""popup-row"">' + hover.total + '</div>';
				if(hover.remainingCapacity) popupContent += '<div class=""popup-row""><span class=""example-box remaining-capacity-example""></span>' + hover.remainingCapacity + '</div>';
				popupContent += '<div class=""popup-row""><span class=""example-box future-example""></span>' + hover.future + '</div>';
				popupContent += '<div class=""popup-row""><span class=""example-box active-example""></span>' + hover.active + '</div>';
				popupContent += '<div class=""popup-row""><span class=""example-box closed-estimate-example""></span>' + hover.closed + '</div>';
				if(hover.other) popupContent += '<div class=""popup-row""><span class=""example-box other-estimate-example""></span>' + hover.other + '</div>';

				if(hover.daysRemaining) {
					popupContent += '<div class=""popup-row"">' + hover.daysRemaining + '</div>';
				}

				V1Next.entryPoints.Popover.SimpleHoverPopover(document.getElementById(""");

#line 45 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
                                                                             Write(progressBarId);

#line default
#line hidden
WriteLiteral("\"), popupContent);\r\n\t</script>\r\n");

#line 47 "..\..\VersionOne.Web\Views\IterationScheduling\_team-summary-bars.cshtml"
 }
        }
    }
}
