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
    using System.Web.WebPages;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Field/_fieldlistvalues.cshtml")]
    public class _Views_Field__fieldlistvalues_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Field__fieldlistvalues_cshtml()
        {
        }
        public override void Execute()
        {
ElviRa.Web.Models.Visibility.AttributeConfigurationViewModel field = (ElviRa.Web.Models.Visibility.AttributeConfigurationViewModel)((System.Web.Mvc.ViewDataDictionary)ViewData)["field"];

bool listvalueseditable = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["listvalueseditable"];

WriteLiteral("\r\n\r\n");

            
            #line 5 "..\..\Views\Field\_fieldlistvalues.cshtml"
 foreach (var listValueConfig in field.ListValues)
{

            
            #line default
            #line hidden
WriteLiteral("<tr");

WriteLiteral(" class=\"field-list-values hidden\"");

WriteLiteral(">\r\n\t<td");

WriteLiteral(" class=\"title-column\"");

WriteLiteral("></td>\r\n\t<td");

WriteLiteral(" colspan=\"2\"");

WriteLiteral(" class=\"list-value-name\"");

WriteLiteral("><span");

WriteAttribute("class", Tuple.Create(" class=\"", 303), Tuple.Create("\"", 350)
            
            #line 9 "..\..\Views\Field\_fieldlistvalues.cshtml"
               , Tuple.Create(Tuple.Create("", 311), Tuple.Create<System.Object, System.Int32>((listValueConfig.Closed ? "disabledname" : null)
            
            #line default
            #line hidden
, 311), false)
);

WriteLiteral(">");

            
            #line 9 "..\..\Views\Field\_fieldlistvalues.cshtml"
                                                                                                        Write(listValueConfig.Name);

            
            #line default
            #line hidden
WriteLiteral("</span></td>\r\n\t<td");

WriteLiteral(" class=\"project-config-display\"");

WriteLiteral(">\r\n");

            
            #line 10 "..\..\Views\Field\_fieldlistvalues.cshtml"
    if (listvalueseditable)
    {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" value=\"true\"");

WriteLiteral(" data-valueid=\"");

            
            #line 12 "..\..\Views\Field\_fieldlistvalues.cshtml"
                                         Write(listValueConfig.OidToken);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" class=\"listdisplay\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 542), Tuple.Create("\"", 589)
            
            #line 12 "..\..\Views\Field\_fieldlistvalues.cshtml"
                                                                          , Tuple.Create(Tuple.Create("", 552), Tuple.Create<System.Object, System.Int32>((listValueConfig.IsVisible ? "checked" : null)
            
            #line default
            #line hidden
, 552), false)
);

WriteAttribute("disabled", Tuple.Create(" disabled=\"", 590), Tuple.Create("\"", 646)
            
            #line 12 "..\..\Views\Field\_fieldlistvalues.cshtml"
                                                                                                 , Tuple.Create(Tuple.Create("", 601), Tuple.Create<System.Object, System.Int32>((field.SchemeIsEditable ? null : "disabled")
            
            #line default
            #line hidden
, 601), false)
);

WriteLiteral(">\r\n");

            
            #line 13 "..\..\Views\Field\_fieldlistvalues.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\t</td>\r\n</tr>\r\n");

            
            #line 17 "..\..\Views\Field\_fieldlistvalues.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
