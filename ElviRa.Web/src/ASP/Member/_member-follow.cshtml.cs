#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Member/_member-follow.cshtml")]
    public class _Views_Member__member_follow_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public override void Execute()
{
	
	string isFollowing = Model.IsFollowing ? "following-member" : null;

WriteLiteral("\r\n\r\n");

	if(Model.CanFollow || Model.CanUnfollow)
	{


WriteLiteral("\t<a");

WriteAttribute("id", Tuple.Create(" id=\"", 214), Tuple.Create("\"", 244)
, Tuple.Create(Tuple.Create("", 219), Tuple.Create("following-", 219), true)
, Tuple.Create(Tuple.Create("", 229), Tuple.Create<System.Object, System.Int32>(Model.OidToken, 229), false)
);

WriteAttribute("class", Tuple.Create("\r\n\t    class=\"", 245), Tuple.Create("\"", 290), 
    Tuple.Create(Tuple.Create("", 259), Tuple.Create("follow-member-link", 259), true), 
    Tuple.Create(Tuple.Create(" ", 277), Tuple.Create<System.Object, System.Int32>(isFollowing, 278), false)
);

WriteAttribute("title", Tuple.Create("\r\n\t    title=\"", 291), Tuple.Create("\"", 329), 
    Tuple.Create(Tuple.Create("", 305), Tuple.Create<System.Object, System.Int32>(l("Link`Follow`Member"), 305), false)
);

WriteLiteral("\r\n\t    href=\"#!\"");

WriteLiteral("\r\n\t    data-follow-url=\"");

            
            #line 23 "..\..\Views\Member\_member-follow.cshtml"
       Write(Url.Action("Follow", "Member", new { oidToken = Model.OidToken }));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t    data-unfollow-url=\"");

            
            #line 24 "..\..\Views\Member\_member-follow.cshtml"
         Write(Url.Action("Unfollow", "Member", new { oidToken = Model.OidToken }));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n");


WriteLiteral("\t\t");


            
            #line 25 "..\..\Views\Member\_member-follow.cshtml"
   Write(Html.Partial("_icon", new IconModel("follow", "")));

            
            #line default
            #line hidden
WriteLiteral("\r\n");


WriteLiteral("\t\t");


            
            #line 26 "..\..\Views\Member\_member-follow.cshtml"
   Write(Html.Partial("_icon", new IconModel("unfollow", "")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</a>\r\n");


            
            #line 28 "..\..\Views\Member\_member-follow.cshtml"
     
	}

            
            #line default
            #line hidden
}
    }
}
#pragma warning restore 1591
