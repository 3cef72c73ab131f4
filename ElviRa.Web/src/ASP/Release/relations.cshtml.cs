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
    
    #line 1 "..\..\Views\Release\relations.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Release/relations.cshtml")]
    public class _Views_Release_relations_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{
    
    #line 4 "..\..\Views\Release\relations.cshtml"
  
    var relations = (ReleaseRelationsViewModel)ViewData["relations"];

    
    #line default
    #line hidden
WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"relations\"");

WriteLiteral(">\r\n");

WriteLiteral("    ");

        
        #line 12 "..\..\Views\Release\relations.cshtml"
Write(Html.Partial("_grid",
		new ViewDataDictionary
		{
			{"viewmodel", relations.Epics}
		}));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("    ");

        
        #line 16 "..\..\Views\Release\relations.cshtml"
Write(Html.Partial("_grid",
		new ViewDataDictionary
		{
			{"viewmodel", relations.Stories}
		}));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("    ");

        
        #line 20 "..\..\Views\Release\relations.cshtml"
Write(Html.Partial("_grid",
		new ViewDataDictionary
		{
			{"viewmodel", relations.Defects}
		}));

        
        #line default
        #line hidden
WriteLiteral("\r\n");

WriteLiteral("    ");

        
        #line 24 "..\..\Views\Release\relations.cshtml"
Write(Html.Partial("_grid",
		new ViewDataDictionary
		{
			{"viewmodel", relations.Attachments}
		}));

        
        #line default
        #line hidden
WriteLiteral("\r\n</div>\r\n\r\n");

        
        #line 30 "..\..\Views\Release\relations.cshtml"
Write(RenderScriptSite());

        
        #line default
        #line hidden
WriteLiteral("\r\n");

}
    }
}
