#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Helpers;
#line 5 "..\..\Views\Published\Roadmap.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    
    #line 6 "..\..\Views\Published\Roadmap.cshtml"
    using System.Web;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Published/Roadmap.cshtml")]
    public class _Views_Published_Roadmap_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Published_Roadmap_cshtml()
        {
        }

        public override void Execute()
        {
WriteLiteral("\r\n");
            
            #line 3 "..\..\Views\Published\Roadmap.cshtml"
  
    Layout = "~/Views/Shared/published.cshtml";
    var layout = HttpContext.Current.Request.Params["layout"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");
            
            #line 10 "..\..\Views\Published\Roadmap.cshtml"
Page.Title = Model.DetailModel.Description;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div>\r\n\t<h1>");
            
            #line 12 "..\..\Views\Published\Roadmap.cshtml"
   Write(Model.DetailModel.Description);

            
            #line default
            #line hidden
WriteLiteral(" <span>");
            
            #line 12 "..\..\Views\Published\Roadmap.cshtml"
                                        Write(Model.DetailModel.PublishDate);

            
            #line default
            #line hidden
WriteLiteral("</span></h1>\r\n\t<div");
WriteLiteral(" id=\"roadMappingAppChrome\"");
WriteLiteral(" class=\"roadmapping-app-chrome\"");
WriteLiteral("></div>\r\n\r\n<script>\r\n\t(function() {\r\n\t\tvar appChrome = document.getElementById(\'roadMappingAppChrome" +
"\');\r\n\t\tvar fetchUrl = \'");
            
            #line 20 "..\..\Views\Published\Roadmap.cshtml"
                 Write(Model.FetchUrl);

            
            #line default
            #line hidden
WriteLiteral("\';\r\n\r\n\t\tfunction prepareRoadmapData(resp) {\r\n\t\t\tvar data = JSON.parse(resp);\r\n\t\t" +
"\tvar roadmappingData = data.Roadmapping;\r\n\t\t\troadmappingData.roadmappingStateAt" +
"om.timeline.templateName = \'");
            
            #line 23 "..\..\Views\Published\Roadmap.cshtml"
                                                        Write(Model.ViewTemplate);

            
            #line default
            #line hidden
WriteLiteral("\';\r\n\t\t\troadmappingData.roadmappingStateAtom.isPublished = true;\r\n\r\n\t\t\tretur" +
"n roadmappingData;\r\n\t\t}\r\n\r\n\t\tV1Next.entryPoints.Roadmapping.render(appChrome," +
" fetchUrl, prepareRoadmapData);\r\n\t})()\r\n</script>\r\n</div>\r\n");
        }
    }
}
#pragma warning restore 1591
