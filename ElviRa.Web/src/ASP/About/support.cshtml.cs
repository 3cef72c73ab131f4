namespace ASP
{
    #line 1 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
    using System;
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;

    using System.Web.WebPages.Html;

    using ElviRa.Web.Helpers;

    using ElviRa.Web.Models;

    using ElviRa.Web.Views;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/About/support.cshtml")]
    public class _Views_About_support_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
#line hidden

#line 2 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
public _Views_About_support_cshtml() {
}
        public override void Execute() {

#line 5 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
  
	var report = (SupportReportViewModel)ViewData["report"];

#line default
#line hidden
WriteLiteral("\r\n\r\n<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/" +
"TR/html4/loose.dtd\">\r\n<html>\r\n<head>\r\n");



WriteLiteral("\t<style>\r\n\t\tbody {\r\n\t\t\tfont: 11px verdana, sans-serif;\r\n\t\t}\r\n\r\n\t\ttable t" +
"r td {\r\n\t\t\tfont: 11px verdana, sans-serif;\r\n\t\t\tvertical-align: top;\r\n\t" +
"\t}\r\n\r\n\t\ttable.Report {\r\n\t\t\twidth: 100%;\r\n\t\t}\r\n\r\n\t\t\ttable.Report di" +
"v.SectionHeading {\r\n\t\t\t\tfont: 12px verdana,sans-serif;\r\n\t\t\t\tfont-weig" +
"ht: bold;\r\n\t\t\t\tpadding: 8px 4px 4px 4px;\r\n\t\t\t\tborder-bottom: solid 1px" +
" #000;\r\n\t\t\t}\r\n\r\n\t\t\ttable.Report table.Section {\r\n\t\t\t\twidth: 100%;" +
"\r\n\t\t\t\tmargin-left: 4px;\r\n\t\t\t}\r\n\r\n\t\t\t\ttable.Report table.Section " +
"td.Value {\r\n\t\t\t\t\twidth: 100%;\r\n\t\t\t\t\tpadding-left: 4px;\r\n\t\t\t\t\tw" +
"hite-space: pre-wrap;\r\n\t\t\t\t}\r\n\t</style>\r\n</head>\r\n<body>\r\n");



WriteLiteral("\t<table");

WriteLiteral(" class=\"Report\"");

WriteLiteral(">\r\n");



WriteLiteral("\t\t");

#line 46 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Support Report" }, { "data", report.ReportInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t\t");

#line 47 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Browser Client" }, { "data", report.ClientInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");

#line 49 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 50 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Application Environment" }, { "data", report.EnvironmentInfo } }));

#line default
#line hidden

#line 51 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 53 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 54 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "SQL Server" }, { "data", report.SQLServerInfo } }));

#line default
#line hidden

#line 55 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 56 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 57 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "IIS" }, { "data", report.IISInfo } }));

#line default
#line hidden

#line 58 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 59 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 60 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", ".Net" }, { "data", report.InstalledNetFrameworks } }));

#line default
#line hidden

#line 61 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t\t");

#line 63 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Licensing" }, { "data", report.LicensingInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t\t");

#line 64 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Configuration" }, { "data", report.ConfigInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t\t");

#line 65 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Custom Columns" }, { "data", report.CustomColumnInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");

#line 66 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   
if (report.IsLoggedIn) {

#line default
#line hidden

#line 67 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Current User" }, { "data", report.UserInfo } }));

#line default
#line hidden

#line 68 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 69 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   
if (report.IsLoggedIn) {

#line default
#line hidden

#line 70 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Asset Counts" }, { "data", report.AssetInfo } }));

#line default
#line hidden

#line 71 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 73 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 74 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Ideas" }, { "data", report.IdeasInfo } }));

#line default
#line hidden

#line 75 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");

#line 76 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
if (!report.IsHosted) {

#line default
#line hidden

#line 77 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
       Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "Analytics" }, { "data", report.AnalyticsInfo } }));

#line default
#line hidden

#line 78 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
}

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t\t");

#line 80 "C:\Users\Name\source\Workspaces\v1.13RC38\version10-analytics-web\version10-web-analytics-311\Web\Views\About\support.cshtml"
   Write(Html.Partial("_support-section", new ViewDataDictionary { { "heading", "SMTP" }, { "data", report.SMTPInfo } }));

#line default
#line hidden
WriteLiteral("\r\n");



WriteLiteral("\t</table>\r\n\r\n</body>\r\n</html>\r\n");


        }
    }
}
#pragma warning restore 1591
