#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Project/relations.cshtml")]
    public class _Views_Project_relations_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Project_relations_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 2 "..\..\Views\Project\relations.cshtml"
 var detail = ((ElviRa.Web.Models.Details.ProjectRelationsViewModel)ViewData["relations"]);

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"relations\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 6 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.ChildProjects}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 7 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.ProjectMembers}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 8 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Iterations}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 9 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Programs}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 10 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Stories}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 11 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Defects}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 12 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.TestSets}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 13 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Issues}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 14 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Requests}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 15 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Retrospectives}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 16 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Goals}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 17 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.BuildProjects}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 18 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.RegressionTests}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 19 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Links}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 20 "..\..\Views\Project\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{"viewmodel", detail.Attachments}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n\r\n");

            
            #line 23 "..\..\Views\Project\relations.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
