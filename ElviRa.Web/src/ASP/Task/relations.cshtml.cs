#pragma warning disable 1591

namespace ASP
{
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
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Task/relations.cshtml")]
    public class _Views_Task_relations_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Task_relations_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 6 "..\..\Views\Task\relations.cshtml"
 TaskRelationsViewModel relations = (TaskRelationsViewModel)ViewData[ "relations" ];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"relations\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 11 "..\..\Views\Task\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{ "viewmodel", relations.Links}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 12 "..\..\Views\Task\relations.cshtml"
Write(Html.Partial("_grid", new ViewDataDictionary {{ "viewmodel", relations.Attachments}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n\r\n");

            
            #line 15 "..\..\Views\Task\relations.cshtml"
Write(RenderScriptSite());

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
