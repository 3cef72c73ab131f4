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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Project/hover.cshtml")]
    public class _Views_Project_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Project_hover_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\Project\hover.cshtml"
  
    var detail = ((ElviRa.Web.Models.Hovers.ProjectHoverViewModel)ViewData["assetHover"]);

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlebar\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"icon-title-asset\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 8 "..\..\Views\Project\hover.cshtml"
       Write(Html.Raw(detail.GetIconMarkup()));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 13 "..\..\Views\Project\hover.cshtml"
       Write(Html.Partial("_hover-express-about", detail));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

            
            #line 14 "..\..\Views\Project\hover.cshtml"
       Write(Html.Partial("_hover-links", detail.Links));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

            
            #line 15 "..\..\Views\Project\hover.cshtml"
       Write(Html.Partial("_hover-attachments", detail.Attachments));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"topright\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 19 "..\..\Views\Project\hover.cshtml"
       Write(Html.Partial("_colored-list", new ViewDataDictionary   {{"field", detail.PlanningLevel}, {"haslabel", false}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</div>\r\n");

WriteLiteral("\t\t");

            
            #line 21 "..\..\Views\Project\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary   {{"field", detail.Title}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 22 "..\..\Views\Project\hover.cshtml"
   Write(Html.Partial("_text", new ViewDataDictionary             {{"field", detail.BeginDate}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 23 "..\..\Views\Project\hover.cshtml"
   Write(Html.Partial("_text", new ViewDataDictionary             {{"field", detail.EndDate}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 24 "..\..\Views\Project\hover.cshtml"
   Write(Html.Partial("_project-path", new ViewDataDictionary     {{"field", detail.ProjectPath},{"rtlabel", "long-text-label"}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 25 "..\..\Views\Project\hover.cshtml"
   Write(Html.Partial("_rich-text", new ViewDataDictionary        {{"field", detail.Description},{"rtlabel", "long-text-label"},{"descript", "description-content"}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
