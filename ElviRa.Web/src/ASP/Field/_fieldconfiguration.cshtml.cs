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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Field/_fieldconfiguration.cshtml")]
    public class _Views_Field__fieldconfiguration_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Field__fieldconfiguration_cshtml()
        {
        }
        public override void Execute()
        {
string datavisibilityurl = (string)((System.Web.Mvc.ViewDataDictionary)ViewData)["datavisibilityurl"];

string dataimportantnessurl = (string)((System.Web.Mvc.ViewDataDictionary)ViewData)["dataimportantnessurl"];

string dataisRequiredAtCloseurl = (string)((System.Web.Mvc.ViewDataDictionary)ViewData)["dataisRequiredAtCloseurl"];

bool listvalueseditable = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["listvalueseditable"];

ElviRa.Web.Models.Visibility.FieldConfigurationViewModel fieldConfig = (ElviRa.Web.Models.Visibility.FieldConfigurationViewModel)((System.Web.Mvc.ViewDataDictionary)ViewData)["fieldConfig"];

bool renderExtraHeadings = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["renderExtraHeadings"];

bool canSetRequiredness = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["canSetRequiredness"];

bool canSetVisibility = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["canSetVisibility"];

bool canSetImportantness = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["canSetImportantness"];

bool isProjectWorkspace = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["isProjectWorkspace"];

bool canShowListValues = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["canShowListValues"];

bool isGlobalAsset = (bool)((System.Web.Mvc.ViewDataDictionary)ViewData)["isGlobalAsset"];

WriteLiteral("\r\n\r\n\t\r\n<div\r\n\tclass=\"field-config ui-widget gadgetbox\"\r\n\tdata-href=\"");

            
            #line 22 "..\..\Views\Field\_fieldconfiguration.cshtml"
         Write(MyActionUrl);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tdata-visibility-url=\"");

            
            #line 23 "..\..\Views\Field\_fieldconfiguration.cshtml"
                      Write(datavisibilityurl);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tdata-importantness-url=\"");

            
            #line 24 "..\..\Views\Field\_fieldconfiguration.cshtml"
                        Write(dataimportantnessurl);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tdata-isrequiredatclose-url=\"");

            
            #line 25 "..\..\Views\Field\_fieldconfiguration.cshtml"
                         Write(dataisRequiredAtCloseurl);

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tdata-required-url=\"");

            
            #line 26 "..\..\Views\Field\_fieldconfiguration.cshtml"
                   Write(Url.Action("SetRequired"));

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tdata-listvisibility-url=\"");

            
            #line 27 "..\..\Views\Field\_fieldconfiguration.cshtml"
                       Write(Url.Action("SetListVisibility"));

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\tstyle=\"visibility:hidden\"\r\n>\r\n\t\r\n\t<ul");

WriteLiteral(" id=\"messages\"");

WriteLiteral(">\r\n\t\t<li");

WriteLiteral(" class=\"message ui-widget ui-corner-all ui-state-highlight\"");

WriteLiteral(">Message Goes Here</li>\r\n\t</ul>\r\n\t\r\n\t<div\r\n\t\tclass=\"flex items-center justify-betwee" +
"n\"\r\n\t>\r\n\t\t<h1");

WriteLiteral(" class=\"\"");

WriteLiteral(">");

            
            #line 36 "..\..\Views\Field\_fieldconfiguration.cshtml"
   Write(fieldConfig.WorkspaceMessage);

            
            #line default
            #line hidden
WriteLiteral("</h1>\r\n");

            
            #line 37 "..\..\Views\Field\_fieldconfiguration.cshtml"
   
    if (fieldConfig.IsRequiredAtCloseEnabled && isProjectWorkspace)
    {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<label");

WriteLiteral(" class=\"flex items-center\"");

WriteLiteral(">\r\n\t\t\t\t<span>\r\n");

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t");

            
            #line 41 "..\..\Views\Field\_fieldconfiguration.cshtml"
     Write(l("IsRequiredAtCloseHelpText"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</span>\r\n\t\t\t\t<input");

WriteLiteral(" \r\n\t\t\t\t\ttype=\"checkbox\"");

WriteLiteral("\r\n\t\t\t\t\tvalue=\"true\"");

WriteLiteral("\r\n\t\t\t\t\tclass=\"ml-2 isRequiredAtClose\"");

WriteAttribute("checked", Tuple.Create("\r\n\t\t\t\t\tchecked=\"", 1679), Tuple.Create("\"", 1746)
            
            #line 45 "..\..\Views\Field\_fieldconfiguration.cshtml"
, Tuple.Create(Tuple.Create("", 1695), Tuple.Create<System.Object, System.Int32>((fieldConfig.IsRequiredAtClose ? "checked" : null)
            
            #line default
            #line hidden
, 1695), false)
);

WriteLiteral("\r\n\t\t\t\t>\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ml-2\"");

WriteLiteral(">\r\n");

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t");

            
            #line 48 "..\..\Views\Field\_fieldconfiguration.cshtml"
     Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("help", l("IsRequiredAtCloseTooltipText"), "avatar-small")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</span>\r\n\t\t\t</label>\r\n");

            
            #line 51 "..\..\Views\Field\_fieldconfiguration.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\t</div>\r\n\t\r\n\t<ul");

WriteLiteral(" class=\"field-asset-types\"");

WriteLiteral(">\r\n");

            
            #line 54 "..\..\Views\Field\_fieldconfiguration.cshtml"
     foreach (var assetType in fieldConfig.AssetTypes)
    {

            
            #line default
            #line hidden
WriteLiteral("\t\t<li");

WriteLiteral(" class=\"field-asset-type\"");

WriteLiteral(">\r\n\t\t\t<h2");

WriteLiteral(" data-trackingid=\"project-workspace-field-");

            
            #line 56 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                                         Write(assetType.Token);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" style=\"display: flex; align-content: baseline;\"");

WriteLiteral(">\r\n\t\t\t\t<a");

WriteLiteral(" class=\"asset-type-name\"");

WriteLiteral(">");

            
            #line 57 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                           Write(l(assetType.Name));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t</h2>\r\n\t\t\t\r\n\t\t\t<div>\r\n\t\t\t\t<table");

WriteLiteral(" class=\"list\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(">\r\n\t\t\t\t\t<col");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n\t\t\t\t\t<col");

WriteLiteral(" class=\"type\"");

WriteLiteral(">\r\n\t\t\t\t\t<col");

WriteLiteral(" class=\"require\"");

WriteLiteral(">\r\n\t\t\t\t\t<col");

WriteLiteral(" class=\"display\"");

WriteLiteral(">\r\n\t\t\t\t\t<thead>\r\n");

            
            #line 65 "..\..\Views\Field\_fieldconfiguration.cshtml"
                        if (renderExtraHeadings)
                        {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<tr");

WriteLiteral(" class=\"extra-headings\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<td");

WriteLiteral(" colspan=\"3\"");

WriteLiteral(">");

            
            #line 67 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                      Write(l("Heading'Fields'Global"));

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\t\t\t\t\t\t\t</tr>\r\n");

            
            #line 69 "..\..\Views\Field\_fieldconfiguration.cshtml"
                        }

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t<tr");

WriteLiteral(" class=\"secondaryheadings\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t<td>");

            
            #line 71 "..\..\Views\Field\_fieldconfiguration.cshtml"
                          Write(l(assetType.FieldTitle));

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\t\t\t\t\t\t\t<td>");

            
            #line 72 "..\..\Views\Field\_fieldconfiguration.cshtml"
                          Write(l("Heading'Fields'Type"));

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\r\n");

            
            #line 74 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            if (canSetRequiredness)
                            {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<td>");

            
            #line 76 "..\..\Views\Field\_fieldconfiguration.cshtml"
                              Write(l("Heading'Fields'Require"));

            
            #line default
            #line hidden
WriteLiteral(" <em");

WriteLiteral(" class=\"note\"");

WriteLiteral(">");

            
            #line 76 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                                                                        Write(l("Heading'Fields'Require'Message"));

            
            #line default
            #line hidden
WriteLiteral("</em></td>\r\n");

            
            #line 77 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 79 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            if (canSetVisibility)
                            {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<td>\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t\t");

            
            #line 82 "..\..\Views\Field\_fieldconfiguration.cshtml"
                               Write(l("Heading'Fields'Display"));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 83 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                if (isGlobalAsset)
                                {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t\t\t<em");

WriteLiteral(" class=\"note\"");

WriteLiteral(">");

            
            #line 85 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                               Write(l("Heading'Fields'Require'Message"));

            
            #line default
            #line hidden
WriteLiteral("</em>\r\n");

            
            #line 86 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                }
                                else
                                {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t\t\t<em");

WriteLiteral(" class=\"note\"");

WriteLiteral(">");

            
            #line 89 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                               Write(l("Heading'Fields'Display'Message"));

            
            #line default
            #line hidden
WriteLiteral("</em>\r\n");

            
            #line 90 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t</td>\r\n");

            
            #line 92 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            }

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 94 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            if (canSetImportantness)
                            {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<td>\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t\t");

            
            #line 97 "..\..\Views\Field\_fieldconfiguration.cshtml"
                               Write(l("Heading'Fields'Importance"));

            
            #line default
            #line hidden
WriteLiteral(" <em");

WriteLiteral(" class=\"note\"");

WriteLiteral(">");

            
            #line 97 "..\..\Views\Field\_fieldconfiguration.cshtml"
                                                                                         Write(l("Heading'Fields'Display'Message"));

            
            #line default
            #line hidden
WriteLiteral("</em>\r\n\t\t\t\t\t\t\t\t</td>\r\n");

            
            #line 99 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t</thead>\r\n\r\n\t\t\t\t\t<tbody>\r\n");

            
            #line 103 "..\..\Views\Field\_fieldconfiguration.cshtml"
                        foreach (var attrConfig in assetType.Fields)
                        {
                            

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<tr");

WriteLiteral(" class=\"field-row\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 106 "..\..\Views\Field\_fieldconfiguration.cshtml"
                               Write(Html.Partial("_fieldrowitem", new ViewDataDictionary {
                                { "field", attrConfig },
                                { "canSetRequiredness", canSetRequiredness },
                                { "canSetVisibility", canSetVisibility },
                                { "canSetImportantness", canSetImportantness },
                                { "canShowListValues", canShowListValues }
                            }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t</tr>\r\n");

            
            #line 113 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            if (attrConfig.HasListValues)
                            {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<test>\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

            
            #line 116 "..\..\Views\Field\_fieldconfiguration.cshtml"
                               Write(Html.Partial("_fieldlistvalues", new ViewDataDictionary {
                                    { "field", attrConfig },
                                    { "listvalueseditable", listvalueseditable }
                                }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t</test>\r\n");

            
            #line 120 "..\..\Views\Field\_fieldconfiguration.cshtml"
                            }
                        }

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t</tbody>\r\n\t\t\t\t\t\r\n\t\t\t\t</table>\r\n\t\t\t</div>\r\n\t\t</li>\r\n");

            
            #line 126 "..\..\Views\Field\_fieldconfiguration.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</ul>\r\n</div>\r\n\r\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(document).ready(function() {\r\n\t\t\t\r\n\t\t$(\".show-list-values, .hide-li" +
"st-values\").click(function(){\r\n\t\t\tvar parent = $(this).closest(\"tr\").find(\".s" +
"how-list-values, .hide-list-values\");\r\n\t\t\tparent.siblings(\".show-list-values" +
", .hide-list-values\").addBack().toggleClass(\"hidden\")\r\n\t\t\ttoggleListValues(t" +
"his)\r\n\t\t})\r\n\r\n\t\tfunction toggleListValues(fieldRowElement) {\r\n\t\t\tvar curren" +
"tRow = $(fieldRowElement).closest(\"tr\")\r\n\t\t\tcurrentRow.toggleClass(\"expanded\"" +
")\r\n\t\t\tvar listValuesRowElements = currentRow.nextUntil(\".field-row\")\r\n\t\t\tlistV" +
"aluesRowElements.toggleClass(\"hidden\")\r\n\t\t}\r\n\r\n\t\tvar messageNode = $(\'#messa" +
"ges .message\').hide().remove()\r\n\t\t\r\n\t\t$(\'#messages\').bind(\'add/messageTray\', " +
"function(e, args) {\r\n\t\t\t$(this).find(\'.message\').remove()\r\n\t\t\tmessageNode.cl" +
"one().text(args.content)\r\n\t\t\t\t.appendTo(this)\r\n\t\t\t\t.slideDown(\'fast\')\r\n\t" +
"\t\t\t.delay(5000)\r\n\t\t\t\t.slideUp(\'slow\', removeMe)\r\n\t\t})\r\n\t\t\r\n\t\tfunction r" +
"emoveMe()\r\n\t\t{\r\n\t\t\t$(this).remove()\r\n\t\t}\r\n\t})\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
