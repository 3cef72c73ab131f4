namespace ASP {
    #line 3 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
    
    #line default
    #line hidden
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web;
    
    #line 4 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
    using ElviRa.Web;
    
    #line default
    #line hidden
    using System.Web.Security;
    using System.Web.UI;
    using V1 = ElviRa.Web;
    
    #line 5 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    using System.Web.WebPages;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Schedule/_relationlinks.cshtml")]
    public class _Views_Schedule__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
#line hidden

        public _Views_Schedule__relationlinks_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

            
            #line 1 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
  
    ScheduleRelationsViewModel relations = (ScheduleRelationsViewModel)ViewData["relations"];

            
            #line default
            #line hidden
WriteLiteral("\r\n<ul>\r\n");

WriteLiteral("\t");

            
            #line 6 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
Write(Html.Partial("_relationLink", new System.Web.Mvc.ViewDataDictionary {{ "viewmodel", relations.Projects }}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 7 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
Write(Html.Partial("_relationLink", new System.Web.Mvc.ViewDataDictionary {{ "viewmodel", relations.Iterations }}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 8 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
Write(Html.Partial("_relationLink", new System.Web.Mvc.ViewDataDictionary {{ "viewmodel", relations.Links }}));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 9 "..\..\..\DataportingWeb-v11.1\Views\Schedule\_relationLinks.cshtml"
Write(Html.Partial("_relationLink", new System.Web.Mvc.ViewDataDictionary {{ "viewmodel", relations.Attachments }}));

            
            #line default
            #line hidden
WriteLiteral("\r\n</ul>\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
