#pragma warning disable 1591

namespace ASP
{
    using System;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_project-path-partial.cshtml")]
    public class _Views_Shared__project_path_partial_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
#line hidden

        public _Views_Shared__project_path_partial_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\Shared\_project-path-partial.cshtml"
 
	var field = (ProjectPathViewModel) ViewData["viewmodel"];

            
            #line default
            #line hidden
WriteLiteral("\r\n<div");

WriteAttribute("id", Tuple.Create(" id=\"", 106), Tuple.Create("\"", 148)
            
            #line 6 "..\..\Views\Shared\_project-path-partial.cshtml"
, Tuple.Create(Tuple.Create("", 111), Tuple.Create("project-path-", 111), true)
, Tuple.Create(Tuple.Create("", 124), Tuple.Create<System.Object, System.Int32>(field.UniqueMountId
            
            #line default
            #line hidden
, 124), false)
);

WriteAttribute("style", Tuple.Create(" style=\"", 149), Tuple.Create("\"", 173)
            
            #line 6 "..\..\Views\Shared\_project-path-partial.cshtml"
         , Tuple.Create(Tuple.Create("", 157), Tuple.Create<System.Object, System.Int32>(field.Width
            
            #line default
            #line hidden
, 157), false)
);

WriteLiteral(">\r\n</div>\r\n<script>\r\n\tvar initialData = {\r\n\t\tancestryLinks: ");

            
            #line 9 "..\..\Views\Shared\_project-path-partial.cshtml"
                 Write(camelcasejson(field.AncestryLinks));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t};\r\n\tV1Next.entryPoints.RenderAssetPath(initialData, document.getElementById(\"project-path-");

            
            #line 10 "..\..\Views\Shared\_project-path-partial.cshtml"
                                                                         Write(field.UniqueMountId);

            
            #line default
            #line hidden
WriteLiteral("\"));\r\n</script>");

        }
    }
}
#pragma warning restore 1591
