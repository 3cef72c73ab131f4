#pragma warning disable 1591

namespace ASP
{
    #line 2 "..\..\Views\Shared\_linkbutton.cshtml"
    
    #line default
    #line hidden
    
    #line 9 "..\..\Views\Shared\_linkbutton.cshtml"
    
    #line default
    #line hidden
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Services;
    
    #line 1 "..\..\Views\Shared\_linkbutton.cshtml"
    using ElviRa.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 8 "..\..\Views\Shared\_linkbutton.cshtml"
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\Shared\_linkbutton.cshtml"
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\_linkbutton.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_linkbutton.cshtml")]
    public class _Views_Shared__linkbutton_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__linkbutton_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 3 "..\..\Views\Shared\_linkbutton.cshtml"
   
    string href = (string)ViewData["href"];
    string id = (string)ViewData["id"];
    string text = (string)ViewData["text"];
    string anchorcss = (string)ViewData["anchorcss"];
    string css = (string)ViewData["css"];
    string target = (string)ViewData["target"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<default href=\"'#'\"></default>\r\n<li");

WriteAttribute("class", Tuple.Create(" class=\"", 286), Tuple.Create("\"", 320)
, Tuple.Create(Tuple.Create("", 294), Tuple.Create<System.Object, System.Int32>(css ?? ((string)null), 294), false)
);

WriteLiteral(">\r\n\t<a");

WriteAttribute("class", Tuple.Create(" class=\"", 327), Tuple.Create("\"", 347)
, Tuple.Create(Tuple.Create("", 335), Tuple.Create<System.Object, System.Int32>(anchorcss, 335), false)
);

WriteAttribute("id", Tuple.Create(" id=\"", 348), Tuple.Create("\"", 378)
, Tuple.Create(Tuple.Create("", 353), Tuple.Create<System.Object, System.Int32>(id ?? ((string)null), 353), false)
);

WriteAttribute("href", Tuple.Create(" href=\"", 379), Tuple.Create("\"", 393)
, Tuple.Create(Tuple.Create("", 386), Tuple.Create<System.Object, System.Int32>(href, 386), false)
);

WriteAttribute("target", Tuple.Create(" target=\"", 394), Tuple.Create("\"", 444)
, Tuple.Create(Tuple.Create("", 403), Tuple.Create<System.Object, System.Int32>(Html.Raw(target ?? ((string)null)), 403), false)
);

WriteLiteral(">");

            
            #line 21 "..\..\Views\Shared\_linkbutton.cshtml"
Write(l(text));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n</li>");

        }
    }
}
#pragma warning restore 1591
