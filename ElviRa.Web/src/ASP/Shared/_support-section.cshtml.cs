/*
 * Renders one table row holding a section heading from ViewData["heading"] and a nested table
 * listing every key and value of the IDictionary in ViewData["data"], one row per key in the order
 * OrderOrdinally gives. Keys, values and the heading go through Write, so their text is
 * HTML-encoded.
 */
#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;

    
    #line 3 "..\..\Views\Shared\_support-section.cshtml"
    using System.Globalization;
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\Shared\_support-section.cshtml"
    using ElviRa.Utility.Extensions;
    
    #line default
    #line hidden
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_support-section.cshtml")]
    public class _Views_Shared__support_section_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__support_section_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("<tr>\r\n\t<td>\r\n\t\t<div");

            WriteLiteral(" class=\"SectionHeading\"");

            WriteLiteral(">");

            
            #line 1 "..\..\Views\Shared\_support-section.cshtml"
                Write(ViewData["heading"]);

#line default
#line hidden

            WriteLiteral("</div>\r\n\t\t<table");

            WriteLiteral(" class=\"Section\"");

            WriteLiteral(">\r\n");

            
            #line 3 "..\..\Views\Shared\_support-section.cshtml"
            
            
            #line default
            #line hidden
            
            #line 3 "..\..\Views\Shared\_support-section.cshtml"
             // Every key must be a string, or Cast<string> throws InvalidCastException while
             // enumerating; a missing data entry makes the IDictionary cast yield null and the
             // Keys access throw NullReferenceException.
             foreach(var k in ((System.Collections.IDictionary)ViewData["data"]).Keys.Cast<string>().OrderOrdinally()) { 

#line default
#line hidden

            WriteLiteral("\t\t\t<tr>\r\n\t\t\t\t<td");

            WriteLiteral(" nowrap");

            WriteLiteral(">");

            
            #line 5 "..\..\Views\Shared\_support-section.cshtml"
                                  Write(k);

#line default
#line hidden

            WriteLiteral("</td>\r\n\t\t\t\t<td");

            WriteLiteral(" class=\"Value\"");

            WriteLiteral(">");

            
            #line 6 "..\..\Views\Shared\_support-section.cshtml"
                                  // Looks the value up again by key; InvariantCulture keeps
                                  // numbers and dates formatted the same whatever the request
                                  // culture, and a null value prints as an empty string.
                                  Write(Convert.ToString(((System.Collections.IDictionary)ViewData["data"])[k], CultureInfo.InvariantCulture));

#line default
#line hidden

            WriteLiteral("</td>\r\n\t\t\t</tr>\r\n");

            
            #line 8 "..\..\Views\Shared\_support-section.cshtml"
			} 

#line default
#line hidden

            // Closes the nested table, the cell and the outer row opened above, so the whole
            // output drops into an enclosing table as a single row.
            WriteLiteral("\t\t</table>\r\n\t</td>\r\n</tr>\r\n");

        }
    }
}
#pragma warning restore 1591
