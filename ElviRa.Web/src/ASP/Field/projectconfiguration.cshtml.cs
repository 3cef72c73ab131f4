namespace ASP
{
    using System;
    using System.IO;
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
    using ElviRa.Web.Views;
    
    
    #line 2 "..\..\Views\Field\projectConfiguration.cshtml"
    
    #line default
    #line hidden
    
    #line 17 "..\..\Views\Field\projectConfiguration.cshtml"
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Field/projectconfiguration.cshtml")]
    public class _Views_Field_projectconfiguration_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Field_projectconfiguration_cshtml()
        {
        }
        public override void Execute()
        {
   var viewModel = (ProjectConfigurationViewModel) ViewData["viewModel"];

WriteLiteral("\r\n\r\n\r\n");


if(viewModel.HasAnyProjects)
{
WriteLiteral("\t<test>\r\n\t\t<div");

WriteLiteral(" id=\"fields\"");

WriteLiteral(" class=\"ui-widget\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"project-list section-body\"");

WriteLiteral(">");

      Write(Html.Partial("_projectlist", new ViewDataDictionary{{"viewModel", viewModel}}));

WriteLiteral("</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"configuration\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"legacy-workspace-ui-notice required-field-moved-notice\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteLiteral(" class=\"close\"");

WriteLiteral("></a>\r\n\t\t\t\t\t<a");

WriteLiteral(" target=\"_blank\"");

WriteAttribute("href", Tuple.Create(" href=\"", 457), Tuple.Create("\"", 518)
, Tuple.Create(Tuple.Create("", 464), Tuple.Create<System.Object, System.Int32>(UrlResolver.PagePath("ConfigureRequiredFieldsPage")
, 464), false)
);

WriteLiteral(">");

         Write(l("Message'RequiredField'Moved"));

WriteLiteral("</a>\r\n\t\t\t\t\t<br />\r\n\t\t\t\t\t<a");

WriteLiteral(" target=\"_blank\"");

WriteAttribute("href", Tuple.Create(" href=\"", 597), Tuple.Create("\"", 660)
, Tuple.Create(Tuple.Create("", 604), Tuple.Create<System.Object, System.Int32>(UrlResolver.PagePath("NewConfigureProjectFieldsPage")
, 604), false)
);

WriteLiteral(">");

         Write(l("Message'LegacyProjectWorkspaceUI'Sunset"));

WriteLiteral("</a>\r\n\t\t\t\t</div>\r\n                <div");

WriteLiteral(" class=\"project-configuration-container\"");

WriteLiteral(">\r\n\t\t\t\t\t<div");

WriteLiteral(" class=\"tabstrip\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<ul");

WriteLiteral(" class=\"tabs\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t<li");

WriteLiteral(" class=\"tab selected\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" href=\"#workspace-configuration\"");

WriteLiteral(" class=\"workspace-configuration\"");

WriteLiteral(">");

                                            Write(l("Heading'Workspace'Configuration"));

WriteLiteral("</a>\r\n\t\t\t\t\t\t\t</li>\r\n\t\t\t\t\t\t\t<li");

WriteLiteral(" class=\"tab\"");

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" href=\"#workspace-history\"");

WriteLiteral(" class=\"workspace-history\"");

WriteLiteral(">");

                                              Write(l("Heading'Workspace'History"));

WriteLiteral("</a>\r\n\t\t\t\t\t\t\t</li>\r\n\t\t\t\t\t\t</ul>\r\n\t\t\t\t\t</div>\r\n                    <div");

WriteLiteral(" class=\"new-workspace-button\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<a");

WriteLiteral(" target=\"_blank\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1255), Tuple.Create("\"", 1318)
, Tuple.Create(Tuple.Create("", 1262), Tuple.Create<System.Object, System.Int32>(UrlResolver.PagePath("NewConfigureProjectFieldsPage")
, 1262), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t<button");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(" type=\"button\"");

WriteLiteral(">");

                                                   Write(l("Title'Workspace'NewUI"));

WriteLiteral("</button>\r\n\t\t\t\t\t\t</a>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" id=\"workspace-configuration\"");

WriteLiteral(" class=\"panel\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

                Write(Html.Action("configurationforproject", "Field", new { scopeToken = viewModel.SelectedScope }));

WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t\t<div");

WriteLiteral(" id=\"workspace-history\"");

WriteLiteral(" class=\"panel\"");

WriteLiteral(">\r\n\t\t\t\t\t<div");

WriteLiteral(" id=\"activity-stream\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<dl");

WriteLiteral(" class=\"stream\"");

WriteLiteral("></dl>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</test>\r\n");


ScriptSite.Uses("V1.ActivityStream");

ScriptSite.Uses("V1.ActivityStream.StreamView");

ScriptSite.Uses("V1.ActivityStream.Models");

ScriptSite.Uses("V1.MixInInfiniteScroll");

      Write(RenderScriptSite());

WriteLiteral("\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tlet stream;\r\n\t\tlet activityStreamUrl = new V1.Uri(\"~/api/ActivityStream\");\r\n\t\tlet streamName = \"");

             Write(viewModel.Scheme);

WriteLiteral("\";\r\n\r\n\t\tfunction togglePanels(showPanelId) {\r\n\t\t\t$(\'.configuration .panel\').hide();\r\n\t\t\t$(showPanelId).show();\r\n\t\t\tif (showPanelId === \"#workspace-history\") {\r\n\t\t\t\tloadActivityStream();\r\n\t\t\t}\r\n\t\t}\r\n\r\n\t\tfunction loadActivityStream() {\r\n\t\t\tif (!stream) {\r\n\t\t\t\tconst StreamView = V1.ActivityStream.StreamView.extend({});\r\n\t\t\t\tconst infiniteScrollOptions = {\r\n\t\t\t\t\ton: \"render\",\r\n\t\t\t\t\tloadMore: \"more\",\r\n\t\t\t\t\tmode: \"window\"\r\n\t\t\t\t};\r\n\t\t\t\tV1.MixInInfiniteScroll(StreamView, infiniteScrollOptions);\r\n\r\n\t\t\t\tconst mountElement = document.getElementById(\"activity-stream\");\r\n\t\t\t\tconst apiUrl = activityStreamUrl + \"/\" + streamName;\r\n\t\t\t\tstream = V1.ActivityStream.Models.streamFor(apiUrl);\r\n\t\t\t\tconst view = new StreamView({ el: mountElement, collection: stream });\r\n\t\t\t\tview.render();\r\n\t\t\t}\r\n\t\t\tstream.fetch();\r\n\t\t}\r\n\r\n\t\t$(\'.tabstrip li.tab a\').click(function (e) {\r\n\t\t\ttogglePanels($(this).attr(\'href\'));\r\n\t\t\te.preventDefault();\r\n\t\t});\r\n\r\n\t\t$(\'.configuration .panel\').hide();\r\n\t\t$(\'.tabstrip li.selected a\').click();\r\n\r\n\t\t$(\"#project_configuration_selection\").change(function () {\r\n\t\t\t$(\"#activity-stream .stream\").html(\"\");\r\n\t\t\tstream = null;\r\n\t\t\tstreamName = $(this).find(\'option:selected\').data(\'scheme\');\r\n\t\t\t$(\'.tabstrip li:first a\').click();\r\n\t\t});\r\n\r\n\t\t$(\'.required-field-moved-notice a.close\').on(\'click\', function () {\r\n\t\t\t$(\'.required-field-moved-notice\').hide();\r\n\t\t});\r\n\t});\r\n</script>\r\n");


}
else
{
WriteLiteral("\t<p");

WriteLiteral(" id=\"no_projects\"");

WriteLiteral(">");

           Write(viewModel.NoAvailableProjectsMessage);

WriteLiteral("</p>\r\n");

}

WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
