#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Billing/ElviRaContact.cshtml")]
    public class _Views_Billing_ElviRaContact_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Billing_ElviRaContact_cshtml()
        {
        }

        public override void Execute()
        {
            var contact = (ElviRa.Web.Models.Billing.ElviRaContact)ViewData["v1contact"];
            
            #line 2 "..\..\Views\Billing\ElviRaContact.cshtml"

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div class=\"v1contact\">\r\n\t<div class=\"contactinfo\">\r\n\t\t<div class=\"name\">" +
"");

            
            #line 9 "..\..\Views\Billing\ElviRaContact.cshtml"
		Write(contact.Name);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t<div class=\"email\">\r\n\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 197), Tuple.Create("\"", 229)
, Tuple.Create(Tuple.Create("", 204), Tuple.Create("mailto:", 204), true)
, Tuple.Create(Tuple.Create("", 211), Tuple.Create<System.Object, System.Int32>(contact.Email
, 211), false)
);

WriteLiteral(">");

            
            #line 11 "..\..\Views\Billing\ElviRaContact.cshtml"
                                Write(contact.Email);

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t</div>\r\n\t\t<div class=\"phone\">");

            
            #line 13 "..\..\Views\Billing\ElviRaContact.cshtml"
		Write(contact.Phone);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t</div>\r\n</div>\r\n");
        }
    }
}
#pragma warning restore 1591
