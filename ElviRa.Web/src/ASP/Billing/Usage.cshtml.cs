#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Billing/Usage.cshtml")]
    public class _Views_Billing_Usage_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Billing_Usage_cshtml()
        {
        }

        public override void Execute()
        {
            var usage = (ElviRa.Web.Models.Billing.UsageViewModel)ViewData["usage"];
            
            #line 2 "..\..\Views\Billing\Usage.cshtml"

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n<div class=\"violation-icon-template hidden\">\r\n\t");

            
            #line 7 "..\..\Views\Billing\Usage.cshtml"
	Write(Html.Partial("_alert-bubble-icon", new ViewDataDictionary()));

            
            #line default
            #line hidden
WriteLiteral("\r\n</div>\r\n\r\n<div class=\"licenseusage\">\r\n");

            
            #line 10 "..\..\Views\Billing\Usage.cshtml"
	if(usage.IsUsageViolation) {

            
            #line default
            #line hidden
WriteLiteral("\t\t<span class=\"violation-icon icon\"></span>\r\n");

            
            #line 12 "..\..\Views\Billing\Usage.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("\r\n\t<div class=\"message\">\r\n\t\t");

            
            #line 14 "..\..\Views\Billing\Usage.cshtml"
		Write(@l("Account'Users'Prefix"));

            
            #line default
            #line hidden
WriteLiteral(" <span");

WriteAttribute("class", Tuple.Create(" class=\"", 357), Tuple.Create("\"", 430)
, Tuple.Create(Tuple.Create("", 365), Tuple.Create("currentusers", 365), true)
, Tuple.Create(Tuple.Create(" ", 377), Tuple.Create<System.Object, System.Int32>(usage.IsUsageViolation ? "usage-violation" : null
, 378), false)
);

WriteLiteral(">");

            
            #line 14 "..\..\Views\Billing\Usage.cshtml"
                                                                                                                                                                                                    Write(usage.ActiveUsers);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\r\n");

            
            #line 16 "..\..\Views\Billing\Usage.cshtml"
	 if (usage.IsLimited) {

            
            #line 17 "..\..\Views\Billing\Usage.cshtml"
	   Write(@l("Account'Users'Limited'Middle"));

            
            #line default
            #line hidden
WriteLiteral(" <span class=\"maxusers\">");

            
            #line 17 "..\..\Views\Billing\Usage.cshtml"
                                                                          Write(usage.MaxUsers);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n");

            
            #line 18 "..\..\Views\Billing\Usage.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 20 "..\..\Views\Billing\Usage.cshtml"
   Write(@l("Account'Users'Suffix"));

            
            #line default
            #line hidden
WriteLiteral(" \r\n");

            
            #line 21 "..\..\Views\Billing\Usage.cshtml"
	if(usage.IsUsageViolation) {

            
            #line 22 "..\..\Views\Billing\Usage.cshtml"
	   Write(@l("Account'Users'ContactSales"));

            
            #line 23 "..\..\Views\Billing\Usage.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n(function() {\r\n");

            
            #line 29 "..\..\Views\Billing\Usage.cshtml"
	foreach (var infomessage in usage.ErrorList) {

            
            #line default
            #line hidden
WriteLiteral("\t\t");

WriteLiteral("V1.Errors.Log(\"");

            
            #line 30 "..\..\Views\Billing\Usage.cshtml"
                             Write(infomessage);

            
            #line default
            #line hidden
WriteLiteral("\"); ");

WriteLiteral("\r\n");

            
            #line 31 "..\..\Views\Billing\Usage.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("\r\n\tvar renewals = ");

            
            #line 33 "..\..\Views\Billing\Usage.cshtml"
	Write(json(usage.RenewalInfos));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tif (renewals) {\r\n\t\tV1Next.entryPoints.Billing.AddRenewalInfos(renewals, \"" +
"");

            
            #line 35 "..\..\Views\Billing\Usage.cshtml"
                                                   Write(UrlResolver.MvcAction("Attachment", "Billing", null));

            
            #line default
            #line hidden
WriteLiteral("\");\r\n\t}\r\n\tvar iconTemplate = $(\".violation-icon-template svg\");\r\n\r\n\t$(\".violat" +
"ion-icon\").each(function() { iconTemplate.clone().appendTo(this); });\r\n\t})();\r\n</script>");
        }
    }
}
#pragma warning restore 1591
