namespace ASP
{
    using System;
    
    #line 1 "..\..\Views\Shared\_email.cshtml"
    
    #line default
    #line hidden
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_email.cshtml")]
    public class _Views_Shared__email_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__email_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 3 "..\..\Views\Shared\_email.cshtml"
  
    ElviRa.Web.Models.UI.TextFieldViewModel textField = (ElviRa.Web.Models.UI.TextFieldViewModel)ViewData["field"];
    var descript = ViewData["descript"];
    var rtlabel = ViewData["rtlabel"];

            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n");
            
            #line 10 "..\..\Views\Shared\_email.cshtml"
    if (textField.IsVisible)
    {

            
            #line default
            #line hidden
            WriteLiteral("\t<div");
            
            #line 12 "..\..\Views\Shared\_email.cshtml"
      WriteLiteral(" class=\"text\"");
            
            #line default
            #line hidden
            WriteLiteral(">\r\n\t\t<label");
            WriteAttribute("class", Tuple.Create(" class=\"", 193), Tuple.Create("\"", 209)
            
            #line 13 "..\..\Views\Shared\_email.cshtml"
, Tuple.Create(Tuple.Create("", 201), Tuple.Create<System.Object, System.Int32>(rtlabel
            
            #line default
            #line hidden
            , 201), false)
);
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t");
            
            #line 14 "..\..\Views\Shared\_email.cshtml"
       Write(textField.Label);
            
            #line default
            #line hidden
            WriteLiteral(":\r\n\t\t</label> \r\n\t\t<div");
            WriteAttribute("class", Tuple.Create(" class=\"", 252), Tuple.Create("\"", 275)
, Tuple.Create(Tuple.Create("", 260), Tuple.Create("value", 260), true)
, Tuple.Create(Tuple.Create(" ", 265), Tuple.Create<System.Object, System.Int32>(descript
            
            #line 15 "..\..\Views\Shared\_email.cshtml"
       , 266), false)
);
            WriteLiteral("><a");
            WriteAttribute("href", Tuple.Create(" href=\"", 279), Tuple.Create("\"", 305)
, Tuple.Create(Tuple.Create("", 286), Tuple.Create("mailto:", 286), true)
, Tuple.Create(Tuple.Create("", 293), Tuple.Create<System.Object, System.Int32>(textField.Value
            
            #line 15 "..\..\Views\Shared\_email.cshtml"
                      , 293), false)
);
            WriteLiteral(">");
            
            #line 15 "..\..\Views\Shared\_email.cshtml"
                                                          Write(textField.Value);
            
            #line default
            #line hidden
            WriteLiteral("</a></div>\r\n\t</div>\r\n");
            
            #line 17 "..\..\Views\Shared\_email.cshtml"
    }
    
    #line default
    #line hidden
        }
    }
}
#pragma warning restore 1591
