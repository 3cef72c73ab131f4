/*
 * Renders each custom field passed in ViewData["customFields"] as a div of class label-value,
 * choosing a display partial by the field's runtime type. Control goes once through the list in
 * order: for each entry the wrapper div opens, one of four partials is written into it with a
 * fresh ViewDataDictionary holding only a "field" entry, and the div closes. The type tests run
 * checkbox first, then list, then rich text, and anything left is treated as a plain text field,
 * so a field matching several tests gets the first partial only.
 */
#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;

    
    #line 5 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    using ElviRa.Web.Models.UI;
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    
    #line default
    #line hidden
    
    #line 1 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    using ElviRa.Web;
    
    #line default
    #line hidden
    
    #line 2 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    using ElviRa.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
    
    #line default
    #line hidden
    
    /// <summary>
    /// The virtual path attribute ties this class to the view path that the view engine and
    /// Html.Partial resolve.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_summarynonrichcustomfields.cshtml")]
    public class _Views_Shared__summarynonrichcustomfields_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__summarynonrichcustomfields_cshtml()
        {
        }
        public override void Execute()
        {

#line 9 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
  
    // The entry must be set and castable to IEnumerable<object>; covariance lets a
    // List<TextFieldViewModel> pass, but a list of value types throws InvalidCastException, and a
    // missing key leaves fields null so the foreach below throws NullReferenceException.
    var fields = (IEnumerable<object>)ViewData["customFields"];


#line default
#line hidden

            WriteLiteral("\r\n\r\n");

            
            #line 13 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
 foreach (var field in fields) {

#line default
#line hidden

            WriteLiteral("\t<div");

            // The class attribute comes out as "label-value" alone, or "label-value rich-text" for
            // a RichTextFieldViewModel; when the second value is null the writer drops it together
            // with its leading space, so no trailing blank appears.
            WriteAttribute("class", System.Tuple.Create(" class=\"", 129), System.Tuple.Create("\"", 210)
            , System.Tuple.Create(System.Tuple.Create("", 137), System.Tuple.Create("label-value", 137), true)
            
            #line 14 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
            , System.Tuple.Create(System.Tuple.Create(" ", 148), System.Tuple.Create<System.Object, System.Int32>((field is RichTextFieldViewModel ? "rich-text" : null), 149), false));

            #line default
            #line hidden

            WriteLiteral(">\r\n");

            
            #line 16 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
        // Checked before IDisplayAsList, so a checkbox model that also implements that interface
        // still uses _checkboxdisplay.
        if(field is CheckBoxFieldViewModel) 
        { 

#line default
#line hidden

            
            #line 17 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
// Each partial reads its model from the "field" key of its own ViewDataDictionary, not from this
// page's ViewData.
Write(Html.Partial("_checkboxdisplay", new ViewDataDictionary { { "field", (CheckBoxFieldViewModel)field} }));

#line default
#line hidden

            
            #line 17 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
                                                                                                                                 
        }
		else if(field is IDisplayAsList) { 
			var value = (IDisplayAsList)field;

#line default
#line hidden

            
            #line 20 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
Write(Html.Partial("_list", new ViewDataDictionary { { "field", (IDisplayAsList)field} }));

#line default
#line hidden

            
            #line 20 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
                                                                                                                        
		}
        else if (field is RichTextFieldViewModel) { 
            var value = (RichTextFieldViewModel)field;

#line default
#line hidden

            
            #line 22 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
Write(Html.Partial("_expandabletext", new ViewDataDictionary { { "field", (RichTextFieldViewModel)field} }));

#line default
#line hidden

            
            #line 22 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
                                                                                                                                   
        }
        else {
            // A null entry fails every is test and casts to null, so it reaches _text with a null
            // field; any other unmatched type throws InvalidCastException here.
            var value = (TextFieldViewModel)field;

#line default
#line hidden

            
            #line 25 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
Write(Html.Partial("_text", new ViewDataDictionary { { "field", value } }));

#line default
#line hidden

            
            #line 25 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
                                                                                          
        }

#line default
#line hidden

            // Closes the wrapper opened before the branch, so each field's output stays inside its
            // own div.
            WriteLiteral("\r\n\t</div>\r\n");

            
            #line 29 "..\..\Views\Shared\_summarynonrichcustomfields.cshtml"
 } 

#line default
#line hidden

            WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
