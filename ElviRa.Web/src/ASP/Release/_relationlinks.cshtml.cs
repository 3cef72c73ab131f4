namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "..\..\Views\Release\_relationlinks.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Release/_relationlinks.cshtml")]
    public class _Views_Release__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{
    
    #line 3 "..\..\Views\Release\_relationlinks.cshtml"
  
    var relations = (ReleaseRelationsViewModel)ViewData["relations"];

    
    #line default
    #line hidden
WriteLiteral("\r\n\r\n\r\n<ul>\r\n");

WriteLiteral("\t");

        
        #line 11 "..\..\Views\Release\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",
	   new ViewDataDictionary
	   {
		   { "viewmodel", relations.Epics }
	   }));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

        
        #line 14 "..\..\Views\Release\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",
 	   new ViewDataDictionary
	   {
		   { "viewmodel", relations.Stories }
	   }));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

        
        #line 17 "..\..\Views\Release\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",
	   new ViewDataDictionary
	   {
		   { "viewmodel", relations.Defects }
	   }));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

        
        #line 20 "..\..\Views\Release\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",
	   new ViewDataDictionary
	   {
		   { "viewmodel", relations.Attachments }
	   }));

        
        #line default
        #line hidden
WriteLiteral("\r\n</ul>");

}
    }
}
