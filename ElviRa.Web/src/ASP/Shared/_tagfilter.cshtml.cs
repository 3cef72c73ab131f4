/*
 * Renders a labelled text box prefilled with the "tags" string, followed by a Go button, using the
 * label, tabindex and tags taken from ViewData. The page only writes markup: the fixed ids
 * filtered-tags and filter-by-tag-button are the handles other code can use to read the box and
 * react to the button.
 */
#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;

    
    #line 1 "..\..\Views\Shared\_tagfilter.cshtml"

#line default
#line hidden
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_tagfilter.cshtml")]
    public class _Views_Shared__tagfilter_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__tagfilter_cshtml()
        {
        }
        public override void Execute()
        {

#line 2 "..\..\Views\Shared\_tagfilter.cshtml"
  
	// Each ViewData value is cast directly, so a wrong type throws InvalidCastException;
	// "tabindex" must be a boxed int, because unboxing a boxed long to int? also throws.
	var label = (string)ViewData["label"];
	// A missing or null "tabindex" falls back to 0, so the input stays in the normal tab order.
	var tabIndex = (int?)ViewData["tabindex"] ?? 0;
	// tags is written as one string, and WriteAttribute HTML-encodes it, so a quote inside a tag
	// cannot end the value attribute early.
	var tags = (string)ViewData["tags"];

#line default
#line hidden

            WriteLiteral("\r\n\r\n<dl>\r\n\t<dt>");

            
            #line 8 "..\..\Views\Shared\_tagfilter.cshtml"
         Write(l(label));

#line default
#line hidden

            WriteLiteral("</dt>\r\n\t<dd");

            WriteLiteral(" class=\"flex items-center\"");

            WriteLiteral(">\r\n\t\t<input");

            // The fixed ids mean this fragment can appear only once per page without duplicate
            // ids.
            WriteLiteral(" id=\"filtered-tags\"");

            WriteLiteral(" type=\"text\"");

            // The conditional always yields tabIndex itself, including 0.
            WriteAttribute("tabindex", Tuple.Create(" tabindex=\"", 278), Tuple.Create("\"", 318)
            
            #line 9 "..\..\Views\Shared\_tagfilter.cshtml"
            , Tuple.Create(Tuple.Create("", 289), Tuple.Create<System.Object, System.Int32>((tabIndex != 0 ? tabIndex : 0), 289), false));

            #line default
            #line hidden

            WriteLiteral(" class=\"tagbox\"");

            // A null "tags" writes an empty value, leaving the box blank.
            WriteAttribute("value", Tuple.Create(" value=\"", 334), Tuple.Create("\"", 349)
            
            #line 9 "..\..\Views\Shared\_tagfilter.cshtml"
            , Tuple.Create(Tuple.Create("", 342), Tuple.Create<System.Object, System.Int32>(tags, 342), false));

            #line default
            #line hidden

            WriteLiteral(">\r\n\t\t<button");

            WriteLiteral(" id=\"filter-by-tag-button\"");

            WriteLiteral(" class=\"confirm-btn\"");

            // type="button" keeps a click from submitting any enclosing form.
            WriteLiteral(" type=\"button\"");

            WriteLiteral(">");

            
            #line 10 "..\..\Views\Shared\_tagfilter.cshtml"
                                                                                     Write(l("Button'Go"));

#line default
#line hidden

            WriteLiteral("</button>\r\n\t</dd>\r\n</dl>");

        }
    }
}
#pragma warning restore 1591
