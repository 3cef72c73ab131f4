namespace ASP
{
    #line 1 "TeamRoom/_infinite-scroll-window.cshtml"
    
    #line default
    #line hidden
    
    #line 2 "TeamRoom/_infinite-scroll-window.cshtml"
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 4 "TeamRoom/_infinite-scroll-window.cshtml"
    using ElviRa.Web.Models.Room;
    
    #line default
    #line hidden
    
    #line 3 "TeamRoom/_infinite-scroll-window.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    #line 1 "TeamRoom/_infinite-scroll-window.cshtml"
    using V1Mvc = System.Web.Mvc;
    
    #line default
    #line hidden
    
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/_infinite-scroll-window.cshtml")]
    public partial class _Views_TeamRoom__infinite_scroll_window_cshtml : RazorViewPage<dynamic> {
        public override void Execute() {
WriteLiteral("<div");

WriteLiteral(" class=\"window\"");

WriteLiteral(">\r\n\t<ol");

WriteLiteral(" id=\"workitems\"");

WriteLiteral("></ol>\r\n\t<div");

WriteLiteral(" class=\"remaining\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" class=\"more standard-btn\"");

WriteLiteral(">");

            
            #line 7 "TeamRoom/_infinite-scroll-window.cshtml"
                          Write(l("TeamRoom`InfiniteScroll`LoadMore"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t<div");

WriteLiteral(" class=\"loading\"");

WriteLiteral("></div>\r\n\t\t<div");

WriteLiteral(" class=\"finished\"");

WriteLiteral(">");

            
            #line 9 "TeamRoom/_infinite-scroll-window.cshtml"
                            Write(l("TeamRoom`InfiniteScroll`NoMore"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
