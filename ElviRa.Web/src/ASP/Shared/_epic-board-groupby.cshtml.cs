namespace ASP
{
    #line 3 "..\..\Views\Shared\_epic-board-groupby.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\_epic-board-groupby.cshtml"
    
    #line default
    #line hidden
    
    #line 1 "..\..\Views\Shared\_epic-board-groupby.cshtml"
    
    #line default
    #line hidden
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_epic-board-groupby.cshtml")]
    public class _Views_Shared__epic_board_groupby_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__epic_board_groupby_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n<section");
            WriteLiteral(" id=\"group-by\"");
            WriteLiteral(">\r\n");
            
            #line 9 "..\..\Views\Shared\_epic-board-groupby.cshtml"
       
		var groupByRelations = ViewData["groupByRelations"];
		var reverseOrder = ViewData["reverseOrder"];
		var isNoneGroupedOnBottom = ViewData["isNoneGroupedOnBottom"];
		var localizedStaticValues = ViewData["localizedStaticValues"];


            
            #line default
            #line hidden
            WriteLiteral("</section>\r\n\r\n<script");
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar initialData = {\r\n\t\t\tisNoneGroupedOnBottom: ");
            
            #line 20 "..\..\Views\Shared\_epic-board-groupby.cshtml"
                               Write(json(isNoneGroupedOnBottom));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\treverseOrder: ");
            
            #line 21 "..\..\Views\Shared\_epic-board-groupby.cshtml"
                         Write(json(reverseOrder));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\tlocalizedStaticValues: ");
            
            #line 22 "..\..\Views\Shared\_epic-board-groupby.cshtml"
                              Write(json(localizedStaticValues));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\tgroupByRelations: ");
            
            #line 23 "..\..\Views\Shared\_epic-board-groupby.cshtml"
                         Write(json(groupByRelations));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\tinvalidGroupByValue: null\r\n");
            WriteLiteral("\t\t};\r\n\t\tV1Next.entryPoints.BoardCustomizerGroupBy(document.getElementById(\'gr" +
            "oup-by\'), initialData);\r\n\t});\r\n\r\n</script>");
        }
    }
}
#pragma warning restore 1591
