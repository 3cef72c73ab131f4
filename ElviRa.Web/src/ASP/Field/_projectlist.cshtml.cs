#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Net.Http;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web.Models;
    using System.Web.UI.WebControls;
    
    using System.CodeDom.Compiler;
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Field/_projectlist.cshtml")]
    public class _Views_Field__projectlist_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public _Views_Field__projectlist_cshtml()
{
}
        public override void Execute()
        {var viewModel = (ProjectConfigurationViewModel)ViewData["viewModel"];
ViewData["tabindex"] = ViewData["tabindex"] ?? 0;

WriteLiteral("\r\n\r\n");

            
            #line 7 "..\..\Views\Field\_projectlist.cshtml"
  
    if (viewModel.IsFeatureEnabled)
    {

WriteLiteral("<test>\r\n\t<p>");

            
            #line 11 "..\..\Views\Field\_projectlist.cshtml"
      Write(l("Label'Fields'ManageAssets"));

WriteLiteral("</p>\r\n\r\n");

WriteLiteral("\t");

            
            #line 13 "..\..\Views\Field\_projectlist.cshtml"
Write(Html.Partial("_projectselectlist", ViewData));

WriteLiteral("\r\n\r\n\t<p");

WriteLiteral(" class=\"legend\"");

WriteLiteral(">");

            
            #line 15 "..\..\Views\Field\_projectlist.cshtml"
                   Write(l("Message'Scope'Select'List'Legend"));

WriteLiteral("</p>\r\n\t<hr>\r\n\t<div");

WriteLiteral(" id=\"branch\"");

WriteLiteral(" class=\"hidden\"");

WriteLiteral(">\r\n\t\t<p>");

            
            #line 18 "..\..\Views\Field\_projectlist.cshtml"
      Write(l("Message'Create'New'Workspace"));

WriteLiteral("</p>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" id=\"create_workspace\"");

WriteLiteral(">");

            
            #line 19 "..\..\Views\Field\_projectlist.cshtml"
                                                              Write(l("Button'Fields'BranchSettings"));

WriteLiteral("</button>\r\n\t</div>\r\n\t<div");

WriteLiteral(" id=\"clear\"");

WriteLiteral(" class=\"hidden\"");

WriteLiteral(">\r\n\t\t<p>");

            
            #line 21 "..\..\Views\Field\_projectlist.cshtml"
      Write(l("Message'Delete'Existing'Workspace"));

WriteLiteral("</p>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 22 "..\..\Views\Field\_projectlist.cshtml"
                   Write(l("Button'Fields'MergeSettings"));

WriteLiteral("</button>\r\n\t</div>\r\n</test>\r\n");

            
            #line 25 "..\..\Views\Field\_projectlist.cshtml"
    }
    else
    {

WriteLiteral("\t<p>");

            
            #line 27 "..\..\Views\Field\_projectlist.cshtml"
  Write(viewModel.ManageAssetsMessage);

WriteLiteral("</p>\r\n");

            
            #line 28 "..\..\Views\Field\_projectlist.cshtml"
    
WriteLiteral("\t<p>");

            
            #line 29 "..\..\Views\Field\_projectlist.cshtml"
  Write(viewModel.WorkspacesDisabledMessage);

WriteLiteral("</p>\r\n");

            
            #line 30 "..\..\Views\Field\_projectlist.cshtml"
    
WriteLiteral("\t<p><a");

WriteAttribute("href", Tuple.Create(" href=\"", 815), Tuple.Create("\"", 857)
            
            #line 31 "..\..\Views\Field\_projectlist.cshtml"
, Tuple.Create(Tuple.Create("", 822), Tuple.Create<System.Object, System.Int32>(viewModel.ConfigureSystemPageUrl
            
            #line default
            #line hidden
, 822), false)
);

WriteLiteral(">");

            
            #line 31 "..\..\Views\Field\_projectlist.cshtml"
                                                       Write(viewModel.SystemConfigurationMessage);

WriteLiteral("</a></p>\r\n");

            
            #line 32 "..\..\Views\Field\_projectlist.cshtml"
    
WriteLiteral("\t<input");

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" id=\"project_configuration_selection\"");

WriteLiteral(" value=\"Scope:0\"");

WriteLiteral(">\r\n");

            
            #line 34 "..\..\Views\Field\_projectlist.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"dialog-confirm-clear\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"modalContent\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"message\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 46 "..\..\Views\Field\_projectlist.cshtml"
   Write(l("Message'Confirm'Workspace'Delete"));

WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<div");

WriteLiteral(" class=\"buttoncontainer\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" class=\"submit delete-workspace confirm-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 51 "..\..\Views\Field\_projectlist.cshtml"
                                          Write(l("Button`Workspace`Delete`Confirm"));

WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" class=\"submit cancel-workspace cancel-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 52 "..\..\Views\Field\_projectlist.cshtml"
                                                                 Write(l("Button`Workspace`Cancel`Confirm"));

WriteLiteral("</button>\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" id=\"dialog-confirm-parent-workspace\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"modalContent\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"message\"");

WriteLiteral(">\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<div");

WriteLiteral(" class=\"buttoncontainer\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" class=\"submit another-workspace cancel-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 61 "..\..\Views\Field\_projectlist.cshtml"
                                                  Write(l("Button'Workspace'Choose'Confirm"));

WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" class=\"submit create confirm-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 62 "..\..\Views\Field\_projectlist.cshtml"
                                                    Write(l("Button'Workspace'Ok'Confirm"));

WriteLiteral("</button>\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" id=\"dialog-confirm-choose-workspace\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\r\n\r\n\t<div");

WriteLiteral(" class=\"modalContent\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"message\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

            
            #line 72 "..\..\Views\Field\_projectlist.cshtml"
   Write(l("Message'Select'Project'Workspace"));

WriteLiteral("\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" id=\"project_workspace_selection_wrapper\"");

WriteLiteral(">\r\n\r\n\t\t</div>\r\n\t</div>\r\n\r\n\t<div");

WriteLiteral(" class=\"buttoncontainer\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" class=\"submit cancel cancel-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 81 "..\..\Views\Field\_projectlist.cshtml"
                                                  Write(l("Button'Workspace'Cancel'Confirm"));

WriteLiteral("</button>\r\n\t\t<button");

WriteLiteral(" class=\"submit create confirm-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

            
            #line 82 "..\..\Views\Field\_projectlist.cshtml"
                                                    Write(l("Button'Workspace'Create'Confirm"));

WriteLiteral("</button>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\t$(function () {\r\n" +
"\t\tV1.Uses('V1.Uri');\r\n" +
"\r\n" +
"\t\tfunction setupBranchLink() {\r\n" +
"\t\t\tvar selectedOption = $(\"#project_configuration_selection :selected\")\r\n" +
"\t\t\tvar hasOwnBranch = (selectedOption.attr(\"data-hasown\") == \"true\")\r\n" +
"\t\t\tvar canManage = $(\"#canManageScheme\").val()\r\n" +
"\r\n" +
"\t\t\tvar hiddenDiv = hasOwnBranch ? $(\"#branch\") : $(\"#clear\")\r\n" +
"\t\t\tvar shownDiv  = hasOwnBranch ? $(\"#clear\") : $(\"#branch\")\r\n" +
"\r\n" +
"\t\t\thiddenDiv.addClass(\"hidden\")\r\n" +
"\t\t\tshownDiv.removeClass(\"hidden\")\r\n" +
"\r\n" +
"\t\t\tvar shownButton = shownDiv.find(\"button\")\r\n" +
"\r\n" +
"\t\t\tif (canManage) {\r\n" +
"\t\t\t\tshownButton.removeClass(\"hidden\")\r\n" +
"\t\t\t}\r\n" +
"\t\t\telse {\r\n" +
"\t\t\t\tshownButton.addClass(\"hidden\")\r\n" +
"\t\t\t}\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tsetupBranchLink()\r\n" +
"\r\n" +
"\t\t$(\"#branch > button\").button({\r\n" +
"\t\t\ticons: { primary: 'ui-icon-pencil' }\r\n" +
"            })\r\n" +
"        $(\"#clear > button\").button({\r\n" +
"\t\t\ticons : { primary: 'ui-icon-trash'}\r\n" +
"        })\r\n" +
"\r\n" +
"\t    $(\"#project_configuration_selection\").change(function() {\r\n" +
"\t    \tvar scope = $(this).val();\r\n" +
"\t    \t$(\"#fields\").block({message: ''})\r\n" +
"\r\n" +
"\t    \treloadConfig(scope, function(){\r\n" +
"\t    \t\t$(\"#fields\").unblock()\r\n" +
"\t    \t})\r\n" +
"\t\t})\r\n" +
"\r\n" +
"\t\tfunction reloadConfig(scope, completeCallback) {\r\n" +
"\r\n" +
"\t\t\tvar oldConfig = $(\".project-field-wrapper\")\r\n" +
"\t\t\tvar url = oldConfig.find(\".field-config\").attr(\"data-href\")\r\n" +
"\r\n" +
"\t\t\t$.ajax({\r\n" +
"\t\t\t\ttype: 'GET',\r\n" +
"\t\t\t\turl: url,\r\n" +
"\t\t\t\tdata: { scopeToken: scope },\r\n" +
"\t\t\t\tsuccess: function(data) {\r\n" +
"\t\t\t\t\tvar newConfig = $(data)\r\n" +
"\t\t\t\t\toldConfig.replaceWith(newConfig)\r\n" +
"\t\t\t\t\tnewConfig.find(\".field-asset-types\").accordion({ heightStyle: \"content\", active: false, collapsible:true});\r\n" +
"\t\t\t\t\tsetupBranchLink()\r\n" +
"\t\t\t\t},\r\n" +
"\t\t\t\tcomplete : completeCallback\r\n" +
"\t\t\t})\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\t$(\"#branch > button\").click(function(event){\r\n" +
"\t\t\tdefaultWorkspaceDialog();\r\n" +
"\t\t})\r\n" +
"\r\n" +
"\t\t$(\"#clear > button\").click(function(event){\r\n" +
"\t\t\tconfirm()\r\n" +
"\t\t})\r\n" +
"\r\n" +
"\t\tfunction changeSchemeAssignment(url, scope, successCallback){\r\n" +
"\t\t\t$(\"#fields\").block({message: ''})\r\n" +
"\r\n" +
"\t\t\t$.ajax({\r\n" +
"\t\t\t\ttype : 'POST',\r\n" +
"\t\t\t\turl : url,\r\n" +
"\t\t\t\tdataType: 'json',\r\n" +
"\t\t\t\terror : function(request, errorType, exception) {\r\n" +
"\t\t\t\t\t$(\"#fields\").unblock();\r\n" +
"\t\t\t\t\tconsole.log(request, errorType, exception)\r\n" +
"\t\t\t\t\tlet verboseErrorMessage = exception;\r\n" +
"\t\t\t\t\ttry {\r\n" +
"\t\t\t\t\t\tvar responseText = JSON.parse(request.responseText);\r\n" +
"\t\t\t\t\t\tverboseErrorMessage = responseText.Exceptions[0]\r\n" +
"\t\t\t\t\t} catch(error) {\r\n" +
"\r\n" +
"\t\t\t\t\t}\r\n" +
"\t\t\t\t\tV1.Errors.Log(verboseErrorMessage);\r\n" +
"\t\t\t\t},\r\n" +
"\t\t\t\tsuccess : function(data){\r\n" +
"\r\n" +
"\t\t\t\t\tsuccessCallback()\r\n" +
"\r\n" +
"\t\t\t\t\treloadConfig(scope, function(){\r\n" +
"\t\t\t\t\t\t$(\"#fields\").unblock()\r\n" +
"\t\t\t\t\t})\r\n" +
"\t\t\t\t}\r\n" +
"\t\t\t})\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tfunction confirm() {\r\n" +
"\r\n" +
"\t\t\t$(\"#dialog-confirm-clear\").dialog({\r\n" +
"\t\t\t\ttitle: \"");

            
            #line 182 "..\..\Views\Field\_projectlist.cshtml"
                  Write(l("Title'Delete'Project'Workspace"));

WriteLiteral("\",\r\n" +
"\t\t\t\tdialogClass: 'ui-alert delete-workspace-dialog',\r\n" +
"\t\t\t\tmodal: true,\r\n" +
"\t\t\t\tdraggable: false,\r\n" +
"\t\t\t\tresizable: false,\r\n" +
"\t\t\t\twidth: '500',\r\n" +
"\t\t\t\topen: function () {\r\n" +
"\r\n" +
"\t\t\t\t\t$('#dialog-confirm-clear .delete-workspace').click(() => {\r\n" +
"\t\t\t\t\t\tdeleteWorkspace();\r\n" +
"\t\t\t\t\t\t$(this).dialog('close');\r\n" +
"\t\t\t\t\t});\r\n" +
"\r\n" +
"\t\t\t\t\t$('#dialog-confirm-clear .cancel-workspace').click(() => {\r\n" +
"\t\t\t\t\t\t$(this).dialog('close');\r\n" +
"\t\t\t\t\t});\r\n" +
"\t\t\t\t},\r\n" +
"\t\t\t\tclose: function () {\r\n" +
"\t\t\t\t\t$('#dialog-confirm-clear .delete-workspace').unbind(\"click\");\r\n" +
"\t\t\t\t\t$('#dialog-confirm-clear .cancel-workspace').unbind(\"click\");\r\n" +
"\t\t\t\t}\r\n" +
"\t\t\t})\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tfunction defaultWorkspaceDialog() {\r\n" +
"\t\t\t$('#dialog-confirm-parent-workspace .message').text(\"");

            
            #line 208 "..\..\Views\Field\_projectlist.cshtml"
                   Write(l("Message'Default'Parent'Project'Workspace"));

WriteLiteral(": \" + \"'\" + $('#schemeOwner').val() + \"'\");\r\n" +
"\r\n" +
"\t\t\t$(\"#dialog-confirm-parent-workspace\").dialog({\r\n" +
"\t\t\t\ttitle: \"");

            
            #line 211 "..\..\Views\Field\_projectlist.cshtml"
                   Write(l("Title'Create'Project'Workspace"));

WriteLiteral("\",\r\n" +
"\t\t\t\tmodal: true,\r\n" +
"\t\t\t\tdraggable: false,\r\n" +
"\t\t\t\tresizable: false,\r\n" +
"\t\t\t\twidth: '500',\r\n" +
"\t\t\t\topen: function () {\r\n" +
"\r\n" +
"\t\t\t\t\t$('#dialog-confirm-parent-workspace .create').click(() => {\r\n" +
"\t\t\t\t\t\tvar selectedOption = $(\"#project_configuration_selection :selected\")\r\n" +
"\t\t\t\t\t\tvar url = selectedOption.attr(\"data-branch-url\");\r\n" +
"\t\t\t\t\t\tcreateWorkspace(url);\r\n" +
"\t\t\t\t\t\t$(this).dialog('close');\r\n" +
"\t\t\t\t\t});\r\n" +
"\t\t\t\t\t$('#dialog-confirm-parent-workspace .another-workspace').click(() => {\r\n" +
"\t\t\t\t\t\tchooseWorkspaceDialog();\r\n" +
"\t\t\t\t\t\t$(this).dialog('close');\r\n" +
"\t\t\t\t\t});\r\n" +
"\t\t\t\t},\r\n" +
"\t\t\t\tclose: function () {\r\n" +
"\t\t\t\t\t$('#dialog-confirm-parent-workspace .create').unbind(\"click\");\r\n" +
"\t\t\t\t\t$('#dialog-confirm-parent-workspace .another-workspace').unbind(\"click\");\r\n" +
"\t\t\t\t}\r\n" +
"\t\t\t});\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tfunction chooseWorkspaceDialog() {\r\n" +
"\r\n" +
"\t\t\t$(\"#dialog-confirm-choose-workspace\").dialog({\r\n" +
"\t\t\t\ttitle: \"");

            
            #line 239 "..\..\Views\Field\_projectlist.cshtml"
                   Write(l("Title'Create'Project'Workspace"));

WriteLiteral("\",\r\n" +
"\t\t\t\tmodal: true,\r\n" +
"\t\t\t\tdraggable: false,\r\n" +
"\t\t\t\tresizable: false,\r\n" +
"\t\t\t\twidth: '500',\r\n" +
"\t\t\t\topen: function () {\r\n" +
"\t\t\t\t\tRenderProjectWorkspace();\r\n" +
"\t\t\t\t\t\r\n" +
"\t\t\t\t\t$('#dialog-confirm-choose-workspace .create').click(() => {\r\n" +
"\t\t\t\t\t\tvar url = $(\"#project_configuration_selection :selected\").attr(\"data-branch-url\");\r\n" +
"\t\t\t\t\t\tvar selectedScheme = $(\"#project_workspace_selection :selected\").val();\r\n" +
"\t\t\t\t\t\tvar copyFromUrl = new V1.Uri(url);\r\n" +
"\t\t\t\t\t\tcopyFromUrl.extendQuery({ schemeOid: selectedScheme });\r\n" +
"\t\t\t\t\t\tcreateWorkspace(copyFromUrl.toString());\r\n" +
"\t\t\t\t\t\t$(this).dialog('close')\r\n" +
"\t\t\t\t\t});\r\n" +
"\r\n" +
"\t\t\t\t\t$('#dialog-confirm-choose-workspace .cancel').click(() => {\r\n" +
"\t\t\t\t\t\t$(this).dialog('close')\r\n" +
"\t\t\t\t\t});\r\n" +
"\t\t\t\t},\r\n" +
"\t\t\t\tclose: function () {\r\n" +
"\t\t\t\t\t$('#dialog-confirm-choose-workspace .create').unbind(\"click\");\r\n" +
"\t\t\t\t\t$('#dialog-confirm-choose-workspace .cancel').unbind(\"click\");\r\n" +
"\t\t\t\t}\r\n" +
"\t\t\t});\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\r\n" +
"\t\tfunction createWorkspace(url) {\r\n" +
"\t\t\tvar selectedOption = $(\"#project_configuration_selection :selected\");\r\n" +
"\t\t\tvar scope = selectedOption.val();\r\n" +
"\r\n" +
"\t\t\tchangeSchemeAssignment(url, scope, function () {\r\n" +
"\t\t\t\tselectedOption.attr(\"data-hasown\", \"true\")\r\n" +
"\t\t\t\tselectedOption.text(selectedOption.text() + \"*\")\r\n" +
"\t\t\t\tselectedOption.addClass(\"branched\")\r\n" +
"\t\t\t});\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tfunction deleteWorkspace() {\r\n" +
"\t\t\tvar selectedOption = $(\"#project_configuration_selection :selected\")\r\n" +
"\t\t\tvar scope = selectedOption.val()\r\n" +
"\t\t\tvar url = selectedOption.attr(\"data-clear-url\");\r\n" +
"\r\n" +
"\t\t\tchangeSchemeAssignment(url, scope, function(){\r\n" +
"\t\t\t\t\tselectedOption.attr(\"data-hasown\", \"false\")\r\n" +
"\t\t\t\t\tvar title = selectedOption.text()\r\n" +
"\t\t\t\t\ttitle = title.replace(\"*\", \"\")\r\n" +
"\t\t\t\t\tselectedOption.text(title)\r\n" +
"\t\t\t\tselectedOption.removeClass(\"branched\")\r\n" +
"\t\t\t});\r\n" +
"\t\t}\r\n" +
"\r\n" +
"\t\tfunction RenderProjectWorkspace() {\r\n" +
"\t\t\t$.get('");

            
            #line 291 "..\..\Views\Field\_projectlist.cshtml"
             Write(Url.Action("ProjectWorkspaceList"));

WriteLiteral("',\r\n" +
"\t\t\t\tfunction (data) {\r\n" +
"\t\t\t\t\t$('#project_workspace_selection_wrapper').html(data);\r\n" +
"\t\t\t\t}\r\n" +
"\t\t\t);\r\n" +
"\t\t}\r\n" +
"\t})\r\n" +
"</script>\r\n");

        }
    }
}
#pragma warning restore 1591
