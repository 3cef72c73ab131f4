#pragma warning disable 1591

namespace ASP
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_mascot.cshtml")]
    public partial class _Views_Shared__mascot_cshtml : ElviRa.Web.Views.RazorViewPage<
#nullable restore
        object
#nullable disable
    >
    {
        public _Views_Shared__mascot_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 3 "..\..\Views\Shared\_mascot.cshtml"
  
	var field = (ElviRa.Web.Models.MascotViewModel)this.ViewData["field"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 7 "..\..\Views\Shared\_mascot.cshtml"
 if (field.IsVisible)
{

            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"avatar\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"avatar-label\"");

WriteLiteral(">");

            
            #line 9 "..\..\Views\Shared\_mascot.cshtml"
                                 Write(field.Label);

            
            #line default
            #line hidden
WriteLiteral(":</div>\r\n\t\t<img");

WriteLiteral(" class=\"avatar-image\"");

WriteAttribute("title", Tuple.Create(" title=\"", 217), Tuple.Create("\"", 250)
            
            #line 10 "..\..\Views\Shared\_mascot.cshtml"
, Tuple.Create(Tuple.Create("", 225), Tuple.Create<System.Object, System.Int32>(l("Dialog`Title`Mascot")
            
            #line default
            #line hidden
, 225), false)
);

WriteAttribute("src", Tuple.Create(" src=\"", 251), Tuple.Create("\"", 272)
            
            #line 10 "..\..\Views\Shared\_mascot.cshtml"
, Tuple.Create(Tuple.Create("", 257), Tuple.Create<System.Object, System.Int32>(field.ImageUrl
            
            #line default
            #line hidden
, 257), false)
);

WriteLiteral(" />\r\n\t</div>\r\n");

            
            #line 12 "..\..\Views\Shared\_mascot.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
