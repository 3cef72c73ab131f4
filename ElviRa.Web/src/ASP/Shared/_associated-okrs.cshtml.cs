namespace ASP
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Views;
        

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_associated-okrs.cshtml")]
    public class _Views_Shared__associated_okrs_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__associated_okrs_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 5 "..\..\Views\Shared\_associated-okrs.cshtml"
 var assetSummary =  (ElviRa.Web.Models.Details.NumberedSummaryViewModel) ViewData["assetSummary"];
    var assetToken = (string) ViewData["assetToken"];
    var urls = (Dictionary<string, string>) ViewData["urls"];
    var isPlatformIdentityConfigured = (bool) ViewData["isPlatformIdentityConfigured"];
    var platformIdentityNotConfiguredMessage = (string) ViewData["platformIdentityNotConfiguredMessage"];
    var canAssociateObjectives = (bool) ViewData["canAssociateObjectives"];
    var canAssociateKeyResults = (bool) ViewData["canAssociateKeyResults"];
    var IsOKRMigrated = (bool) ViewData["IsOKRMigrated"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 14 "..\..\Views\Shared\_associated-okrs.cshtml"
 Page.Title = assetSummary.PageTitle;

WriteLiteral("\r\n\r\n\r\n");

            
            #line 18 "..\..\Views\Shared\_associated-okrs.cshtml"
 DefineSection("asset_summary_body", () => {

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 20 "..\..\Views\Shared\_associated-okrs.cshtml"
    if (isPlatformIdentityConfigured || IsOKRMigrated) {
		
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" id=\"okrs-container\"");

WriteLiteral(" class=\"scrollable-panel\"");

WriteLiteral(">\r\n\r\n\t\t</div>\r\n");

WriteLiteral("\t\t<script>\r\n\t\tvar initialData = {\r\n\t\t\tmountElement: document.getElementById('okrs-container'),\r\n\t\t\tassetToken: ");

            
            #line 28 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(assetToken));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\tassetNumber: ");

            
            #line 29 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(assetSummary.Number));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\turls: ");

            
            #line 30 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(urls));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\tcanAssociateObjectives: ");

            
            #line 31 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(canAssociateObjectives));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\tcanAssociateKeyResults: ");

            
            #line 32 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(canAssociateKeyResults));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\tIsOKRMigrated: ");

            
            #line 33 "..\..\Views\Shared\_associated-okrs.cshtml"
          Write(json(IsOKRMigrated));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t};\r\n\t\t\tV1Next.entryPoints.AssociateOkrs.render(initialData);\r\n\t\t</script>\r\n");

            
            #line 36 "..\..\Views\Shared\_associated-okrs.cshtml"
	} 
	else
	{
		
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" class=\"PlatformIdentityNotConfigured\"");

WriteLiteral(">");

            
            #line 39 "..\..\Views\Shared\_associated-okrs.cshtml"
                                                   Write(platformIdentityNotConfiguredMessage);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 40 "..\..\Views\Shared\_associated-okrs.cshtml"
	}
	

            
            #line default
            #line hidden
            
            #line 41 "..\..\Views\Shared\_associated-okrs.cshtml"
});

            
            #line default
            #line hidden
        }
    }
}
