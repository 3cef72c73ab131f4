namespace ASP
{
    using System;
    using System.Collections.Generic;
    
    #line 1 "TeamRoom/_owners.cshtml"
    
    #line default
    #line hidden
    
    #line 2 "TeamRoom/_owners.cshtml"
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 4 "TeamRoom/_owners.cshtml"
    using ElviRa.Web.Models.Room;
    
    #line default
    #line hidden
    
    #line 3 "TeamRoom/_owners.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    using ElviRa.Web.Controllers;
    
    #line 1 "TeamRoom/_owners.cshtml"
    using V1Mvc = System.Web.Mvc;
    
    #line default
    #line hidden
    
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/_owners.cshtml")]
    public partial class _Views_TeamRoom__owners_cshtml : RazorViewPage<dynamic> {
        public override void Execute() {
WriteLiteral("\r\n");

            
            #line 6 "TeamRoom/_owners.cshtml"
  
	var ownerList = (IEnumerable<RoomOwnerViewModel>)ViewData["ownerList"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"owner-list\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"back\"");

WriteLiteral(">&lt;&lt;</div>\r\n\t<div");

WriteLiteral(" class=\"forward\"");

WriteLiteral(">&gt;&gt;</div>\r\n\t<ul>\r\n");

            
            #line 18 "TeamRoom/_owners.cshtml"
		foreach (var owner in ownerList) {

            
            #line default
            #line hidden
WriteLiteral("\t\t<li");

WriteLiteral(" class=\"owner filterable-by\"");

WriteLiteral(" data-filterable-by=\"");

            
            #line 23 "TeamRoom/_owners.cshtml"
                       Write(owner.OidToken);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"avatar\"");

WriteLiteral(">\r\n\t\t\t\t<img");

WriteLiteral(" class=\"avatar\"");

WriteAttribute("src", Tuple.Create(" src=\"", 389), Tuple.Create("\"", 433)
            
            #line 26 "TeamRoom/_owners.cshtml"
               , Tuple.Create(Tuple.Create("", 395), Tuple.Create<System.Object, System.Int32>(Url.Avatar(owner.AvatarImageOidToken)
            
            #line default
            #line hidden
, 395), false)
);

WriteLiteral(" />\r\n\t\t\t</div>\r\n\t\t\t<span");

WriteLiteral(" class=\"name\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 29 "TeamRoom/_owners.cshtml"
           Write(AssetLink(owner.OidToken, owner.Nickname, null, owner.IsClosed, owner.IsDeleted));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</span>\r\n\t\t</li>\r\n");

            
            #line 32 "TeamRoom/_owners.cshtml"
		}

            
            #line default
            #line hidden
WriteLiteral("\t</ul>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
