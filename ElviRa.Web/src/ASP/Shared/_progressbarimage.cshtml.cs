#pragma warning disable 1591

namespace ASP
{
    using System;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_progressbarimage.cshtml")]
    public class _Views_Shared__progressbarimage_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
#line hidden

        public _Views_Shared__progressbarimage_cshtml()
        {
        }
        public override void Execute()
        {
            

var field = (ProgressBarImageFieldViewModel) ViewData["field"];

WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"progress\"");

WriteLiteral(">\r\n\t<label>\r\n");

WriteLiteral("\t\t");

            
            #line 10 "..\..\Views\Shared\_progressbarimage.cshtml"
   Write(l(field.Label));

            
            #line default
            #line hidden
WriteLiteral(":\r\n\t</label> \r\n\t<div");

WriteLiteral(" class=\"value multibar\"");

WriteLiteral(">\r\n\t\t");

WriteLiteral("<img");

WriteAttribute("src", Tuple.Create(" src=\"", 181), Tuple.Create("\"", 201)
            
            #line 13 "..\..\Views\Shared\_progressbarimage.cshtml"
, Tuple.Create(Tuple.Create("", 187), Tuple.Create<System.Object, System.Int32>(field.Value
            
            #line default
            #line hidden
, 187), false)
);

WriteAttribute("title", Tuple.Create(" title=\"", 202), Tuple.Create("\"", 226)
            
            #line 13 "..\..\Views\Shared\_progressbarimage.cshtml"
                          , Tuple.Create(Tuple.Create("", 210), Tuple.Create<System.Object, System.Int32>(field.Tooltip
            
            #line default
            #line hidden
, 210), false)
);

WriteAttribute("alt", Tuple.Create(" alt=\"", 227), Tuple.Create("\"", 250)
            
            #line 13 "..\..\Views\Shared\_progressbarimage.cshtml"
                                          , Tuple.Create(Tuple.Create("", 233), Tuple.Create<System.Object, System.Int32>(l(field.Label)
            
            #line default
            #line hidden
, 233), false)
);

WriteLiteral(">\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
