namespace ASP
{
    using System;
    
    #line 3 "..\..\Views\Shared\_epic-board-policy.cshtml"
    using System.Web.Mvc;
    
    #line default
    #line hidden
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_epic-board-policy.cshtml")]
    public class _Views_Shared__epic_board_policy_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__epic_board_policy_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 1 "..\..\Views\Shared\_epic-board-policy.cshtml"
  
	string policy = (string)ViewData["policy"];


            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n\r\n<div");
            WriteLiteral(" class=\"epicboard-customize-panel\"");
            WriteLiteral(">\r\n\t<div");
            WriteLiteral(" class=\"epicboard-customize-header\"");
            WriteLiteral(">");
            
            #line 8 "..\..\Views\Shared\_epic-board-policy.cshtml"
                          Write(l("Epicboard'Customize'Policies"));
            
            #line default
            #line hidden
            WriteLiteral(":</div>\r\n\t<div>\r\n\t\t<textarea");
            WriteLiteral(" id=\"policy-description\"");
            WriteLiteral(">");
            
            #line 10 "..\..\Views\Shared\_epic-board-policy.cshtml"
                                     Write(policy);
            
            #line default
            #line hidden
            WriteLiteral("</textarea>\r\n\t</div>\r\n</div>\r\n\r\n<script>\r\n\t$(function () {\r\n\t\tV1.Uses(\"V1.Ht" +
            "ml.RichText\");\r\n\t\tV1.Html.RichText.Register({\r\n\t\t\ttextareaId: \"policy-descriptio" +
            "n\",\r\n\t\t\tcssUrl: \'");
            
            #line 20 "..\..\Views\Shared\_epic-board-policy.cshtml"
              Write(Html.Raw(ElviRa.Web.Helpers.PathHelpers.CssPath("tinymce_overrides.css")));
            
            #line default
            #line hidden
            WriteLiteral("\',\r\n\t\t\tmentionSearchUrl: \'");
            
            #line 21 "..\..\Views\Shared\_epic-board-policy.cshtml"
                         Write(Url.Action("Search", "Mention"));
            
            #line default
            #line hidden
            WriteLiteral("\',\r\n\t\t\tmentionThreadedBaseAssetUrl: \'");
            
            #line 22 "..\..\Views\Shared\_epic-board-policy.cshtml"
                                    Write(Url.Action("ThreadedBaseAsset", "Mention"));
            
            #line default
            #line hidden
            WriteLiteral("\'\r\n\t\t});\r\n\t});\r\n</script>\r\n");
        }
    }
}
#pragma warning restore 1591
