namespace ASP {
    using System.Dynamic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using System.Web.Routing;
    using ElviRa.Web;
    
    #line 1 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    
    #line default
    #line hidden
    
    #line 2 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    using ElviRa.Web.Models.IterationScheduling;
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/IterationScheduling/catalystadminpage.cshtml")]
    public class _Views_IterationScheduling_catalystadminpage_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_IterationScheduling_catalystadminpage_cshtml() {
        }
        public override void Execute() {
            
            #line 9 "..\..\Views\IterationScheduling\catalystadminpage.cshtml"
          		Write(RenderGadgetByProfilePath("//Gadgets/Admin/Projects/CatalystIterationSchedules", null));
           

            
            #line default
            #line hidden
            
        }
    }
}
#pragma warning restore 1591
