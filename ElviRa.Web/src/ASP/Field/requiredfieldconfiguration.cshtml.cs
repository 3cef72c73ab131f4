namespace ASP
{
    using System.Net.Http;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Visibility;
    using ElviRa.Web.Views;
    
    #line 3 "..\..\Views\Field\requiredFieldConfiguration.cshtml"
    
    #line default
    #line hidden
    
    #line 20 "..\..\Views\Field\requiredFieldConfiguration.cshtml"
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Field/requiredfieldconfiguration.cshtml")]
    public class _Views_Field_requiredfieldconfiguration_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Field_requiredfieldconfiguration_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");


    var fieldConfig = (FieldConfigurationViewModel) ViewData["fieldConfig"];

WriteLiteral("\r\n\r\n\r\n");


Write(Html.Partial("_fieldconfiguration", new ViewDataDictionary {
	{"datavisibilityurl", "" },
	{"dataimportantnessurl", "" },
	{"dataisRequiredAtCloseurl", "" },
	{"canSetRequiredness", true },
	{"canSetVisibility", false},
	{"canSetImportantness", false},
	{"listvalueseditable", false},
	{"fieldConfig", fieldConfig},
	{"renderExtraHeadings", false},
	{"isProjectWorkspace", false},
	{"canShowListValues", false},
	{"isGlobalAsset", true}
}));

WriteLiteral("\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(document).ready(function() {\r\n\t\tvar icons = {\r\n\t\t\theader: \"ui-icon-carat-1-e\",\r\n\t\t\tactiveHeader: \"ui-icon-carat-1-s\"\r\n\t\t};\r\n\t\t$(\".field-asset-types\").accordion({ heightStyle: \"content\", active: false, collapsible: true, icons: icons })\r\n        $(\".field-config\").attr(\'style\', \'visibility:visible\')\r\n\r\n\t\t$(\'.field-config input:checkbox.display\').change(function(event) {\r\n\t\t\tvar checkBox = $(this)\r\n\t\t\tvar isChecked = checkBox.is(\':checked\')\r\n\t\t\tvar attribute = checkBox.attr(\'data-attribute\')\r\n\t\t\tvar url = $(\'.field-config\').attr(\'data-visibility-url\')\r\n\r\n\t\t\t$.ajax({\r\n\t\t\t\turl : url,\r\n\t\t\t\ttype : \'POST\',\r\n\t\t\t\tdata : {visible : isChecked, attribute: attribute},\r\n\t\t\t\tsuccess: success,\r\n\t\t\t\tdataType: \'json\'\r\n\t\t\t});\r\n\t\t})\r\n\r\n\t\t$(\'.field-config input:checkbox.required\').change(function(event) {\r\n\t\t\tvar checkBox = $(this)\r\n\t\t\tvar requiredChecked = checkBox.is(\':checked\')\r\n\t\t\tvar attribute = checkBox.attr(\'data-attribute\')\r\n\t\t\tvar url = $(\'.field-config\').attr(\'data-required-url\')\r\n\r\n\t\t\tvar displayCheckbox = $(\'input:checkbox.display[data-attribute=\"\'+ attribute +\'\"]\');\r\n\t\t\tif(requiredChecked)\r\n\t\t\t\tdisplayCheckbox.prop(\'checked\', true).prop(\'disabled\', true);\r\n\t\t\telse\r\n\t\t\t\tdisplayCheckbox.prop(\'disabled\', false);\r\n\r\n\t\t\t$.ajax({\r\n\t\t\t\turl : url,\r\n\t\t\t\ttype : \'POST\',\r\n\t\t\t\tdata : {required : requiredChecked, attribute: attribute},\r\n\t\t\t\tsuccess: success,\r\n\t\t\t\tdataType: \'json\'\r\n\t\t\t});\r\n\t\t})\r\n\r\n\t\tfunction success(data) {\r\n\t\t\tvar response = data;\r\n\t\t\t$(\'#messages\').trigger(\'add/messageTray\', { content: response.Message })\r\n\t\t}\r\n\r\n\t})\r\n</script>\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
