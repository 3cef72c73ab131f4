#pragma warning disable 1591

namespace ASP
{
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_project-path.cshtml")]
    public class _Views_Shared__project_path_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
#line hidden

        public _Views_Shared__project_path_cshtml()
        {
        }
        public override void Execute()
        {

var field = (ProjectPathViewModel) ViewData["field"];

WriteLiteral("\r\n\r\n");

            
            #line 4 "..\..\Views\Shared\_project-path.cshtml"
 if (field.IsVisible) {

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"asset-link flex items-center mb-2\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"asset-link-label long-text-label mr-2 inline-block\"");

WriteLiteral(">");

            
            #line 6 "..\..\Views\Shared\_project-path.cshtml"
                                                                    Write(field.Label);

            
            #line default
            #line hidden
WriteLiteral(":</div>\r\n");

WriteLiteral("\t\t");

            
            #line 7 "..\..\Views\Shared\_project-path.cshtml"
   Write(Html.Partial("_project-path-partial", new ViewDataDictionary {{"viewmodel", field}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n");

            
            #line 9 "..\..\Views\Shared\_project-path.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
