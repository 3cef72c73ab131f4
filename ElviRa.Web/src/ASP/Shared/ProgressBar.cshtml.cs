#pragma warning disable 1591

namespace ASP
{
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/ProgressBar.cshtml")]
    public class _Views_Shared_ProgressBar_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared_ProgressBar_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<div");

WriteAttribute("id", Tuple.Create(" id=\"", 4), Tuple.Create("\"", 31), Tuple.Create(Tuple.Create("", 9), Tuple.Create("progress-bar-", 9), true), Tuple.Create(Tuple.Create(Tuple.Create("", 22), Tuple.Create<System.Object, System.Int32>(
#nullable restore
#line 1 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
Model.ID

#line default
#line hidden
#nullable disable
, 22), false)));

WriteLiteral("></div>\r\n<script>\r\n\t(function() {\r\n\t\tconst renderProgress = function() {\r\n\t\t\tvar el = document.getElementById(\'progress-bar-");
#nullable restore
#line 7 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
       Write(Model.ID);

#line default
#line hidden
#nullable disable
WriteLiteral("\');\r\n\r\n\t\t\tvar initialData = {\r\n\t\t\t\tbeginDate: \'");
#nullable restore
#line 10 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                    Write(Model.BeginDate);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\tendDate: \'");
#nullable restore
#line 11 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                  Write(Model.EndDate);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\testimateTotal: ");
#nullable restore
#line 12 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                          Write(Model.TotalEstimate == null ? "null" : Model.TotalEstimate);

#line default
#line hidden
#nullable disable
WriteLiteral(",\r\n\t\t\t\tclosedEstimateTotal: ");
#nullable restore
#line 13 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                               Write(Model.ClosedEstimate == null ? "null" : Model.ClosedEstimate);

#line default
#line hidden
#nullable disable
WriteLiteral(",\r\n\t\t\t\tbudgetSegment: ");
#nullable restore
#line 14 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                         Write(Model.BudgetSegment == null ? "null" : Model.BudgetSegment);

#line default
#line hidden
#nullable disable
WriteLiteral(",\t\t\t\t\r\n\t\t\t\tamountType: \'");
#nullable restore
#line 15 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                         Write(Model.AmountType);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\ttimeTooltip: \'");
#nullable restore
#line 16 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                         Write(Model.TimeTooltip);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\testimateTooltip: \'");
#nullable restore
#line 17 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                            Write(Model.EstimateTooltip);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\tbudgetTooltip: \'");
#nullable restore
#line 18 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                            Write(Model.BudgetTooltip);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\tclosedEstimateTooltip: \'");
#nullable restore
#line 19 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                                   Write(Model.ClosedEstimateTooltip);

#line default
#line hidden
#nullable disable
WriteLiteral("\',\r\n\t\t\t\toverageTooltip: \'");
#nullable restore
#line 20 "C:\Development\version-1\ElviRa.Web\Views\Shared\ProgressBar.cshtml"
                             Write(Model.OverageTooltip);

#line default
#line hidden
#nullable disable
WriteLiteral("\'\r\n\t\t\t};\r\n\t\t\tV1Next.entryPoints.AllocationProgressBar(el, initialData);\r\n\t\t};\r" +
"\n\r\n\t\trenderProgress();\r\n\t})();\r\n</script>\r\n");
        }
    }
}
#pragma warning restore 1591
