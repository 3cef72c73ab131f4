namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Views;
        
    #line 1 "..\..\Views\Shared\_asset-relationships-viz.cshtml"
    
    #line default
    #line hidden

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_asset-relationships-viz.cshtml")]
    public class _Views_Shared__asset_relationships_viz_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.Details.SummaryViewModel>
    {
        public _Views_Shared__asset_relationships_viz_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n\r\n");

            
            #line 6 "..\..\Views\Shared\_asset-relationships-viz.cshtml"
 Page.Title = Model.PageTitle;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<link");

WriteLiteral(" rel=\"relationships\"");

WriteAttribute("href", Tuple.Create(" href=\"", 110), Tuple.Create("\"", 185), 
            Tuple.Create(Tuple.Create("", 117), Tuple.Create<System.Object, System.Int32>(Url.Action("Relationships", new { oidToken = Model.OidToken })
, 117), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"saveconfig\"");

WriteAttribute("href", Tuple.Create(" href=\"", 211), Tuple.Create("\"", 301), 
            Tuple.Create(Tuple.Create("", 218), Tuple.Create<System.Object, System.Int32>(Url.Action("SaveForAssetType", "Topology", new { oidToken = Model.OidToken })
, 218), false)
);

WriteLiteral(">\r\n<div");

WriteLiteral(" class=\"visualization-header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"visualization-filters\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"title\"");

WriteLiteral("><h3>");

            
            #line 15 "..\..\Views\Shared\_asset-relationships-viz.cshtml"
              Write(l("Visualization'ViewOptions"));

            
            #line default
            #line hidden
WriteLiteral("</h3></div>\r\n\t\t<div");

WriteLiteral(" class=\"visualization-customization\"");

WriteLiteral("></div>\r\n\t</div>\r\n</div>\r\n<div");

WriteLiteral(" class=\"visualization relationships\"");

WriteLiteral("></div>\r\n\r\n");

            
            #line 20 "..\..\Views\Shared\_asset-relationships-viz.cshtml"
            ScriptSite.RegisterIsolatedScript(string.Format("\r\n\t\tV1Next.entryPoints.Visualization.Topology.default({0});\r\n\t", json(ViewData["config"])));
            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
