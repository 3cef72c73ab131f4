namespace ASP
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/ConfigurePlugins.cshtml")]
    public class _Views_TeamRoom_ConfigurePlugins_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_TeamRoom_ConfigurePlugins_cshtml()
        {
        }
        public override void Execute()
        {
            var teamRoomId = (string)ViewData["teamRoomId"];
            var plugins = (System.Collections.Generic.IEnumerable<ElviRa.Web.Models.TeamRoom.PluginDefinition>)ViewData["plugins"];
            var installedPlugins = (System.Collections.Generic.IEnumerable<ElviRa.Web.Models.TeamRoom.PluginInstance>)ViewData["installedPlugins"];
            var isDeliveryInsightsConfigured = (bool)ViewData["isDeliveryInsightsConfigured"];
            var deliveryInsightsApiUrls = (System.Collections.Generic.Dictionary<string, string>)ViewData["deliveryInsightsApiUrls"];
            var canManageDeliveryInsights = (bool)ViewData["canManageDeliveryInsights"];

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" id=\"plugins\"");

WriteLiteral("></div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar registered = ");

            Write(json(plugins));

WriteLiteral(";\r\n\t\tvar installed = ");

            Write(json(installedPlugins));

WriteLiteral(";\r\n\t\tif (!installed) {\r\n\t\t\tinstalled = [];\r\n\t\t}\r\n\t\tregistered.map(function (item) {\r\n\t\t\titem[\'IsUnlimited\'] = item.Type == \'WebPanel\';\r\n\t\t\titem[\'IsAlreadyInstalled\'] = _.findIndex(installed, function (instance) {\r\n\t\t\t\treturn instance.Type == item.Type;\r\n\t\t\t}) > -1\r\n\t\t\t\r\n\t\t\titem[\'CanAllowConfiguration\'] = item.Type == \'ProgressionBoard\' ? ");

            Write(Html.Raw(json(isDeliveryInsightsConfigured)));

WriteLiteral(" : true;\r\n\t\t\titem[\'IsProgressionBoard\'] = item.Type == \'ProgressionBoard\';\t\t\t\r\n\t\t\titem[\'deliveryInsightsApiUrls\'] = ");

            Write(json(deliveryInsightsApiUrls));

WriteLiteral(";\r\n\t\t\titem[\'canManageDeliveryInsights\'] = ");

            Write(Html.Raw(json(canManageDeliveryInsights)));

WriteLiteral(";\r\n\t\t\treturn item;\r\n\t\t});\r\n\t\tinstalled.map(function (item) {\t\t\t\r\n\t\t\titem[\'CanAllowConfiguration\'] = item.Type == \'ProgressionBoard\' ? ");

            Write(Html.Raw(json(isDeliveryInsightsConfigured)));

WriteLiteral(" : true;\r\n\t\t\titem[\'IsProgressionBoard\'] = item.Type == \'ProgressionBoard\';\t\t\t\t\t\r\n\t\t\titem[\'deliveryInsightsApiUrls\'] = ");

            Write(json(deliveryInsightsApiUrls));

WriteLiteral(";\r\n\t\t\titem[\'canManageDeliveryInsights\'] = ");

            Write(Html.Raw(json(canManageDeliveryInsights)));

WriteLiteral(";\r\n\t\t\treturn item;\r\n\t\t});\r\n\r\n\t\tV1Next.entryPoints.TeamRoom.renderConfigurePlugins(registered, installed, $(\"#plugins\"));\r\n\t});\r\n</script>\r\n\r\n<link");

WriteLiteral(" rel=\"install-plugin\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 1821), Tuple.Create("\"", 1895)
            
            #line 50 "..\..\Views\TeamRoom\ConfigurePlugins.cshtml"
, Tuple.Create(Tuple.Create("", 1828), Tuple.Create<System.Object, System.Int32>(Url.RouteUrl("teamroompluginsurl", new {teamroomid=teamRoomId})
            
            #line default
            #line hidden
, 1828), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"show-create-progression-modal\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 1940), Tuple.Create("\"", 2009)
            
            #line 51 "..\..\Views\TeamRoom\ConfigurePlugins.cshtml"
, Tuple.Create(Tuple.Create("", 1947), Tuple.Create<System.Object, System.Int32>(UrlResolver.MvcAction("CreateProgression", "TeamRoomPlugins")
            
            #line default
            #line hidden
, 1947), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"save-create-progression-modal\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 2054), Tuple.Create("\"", 2160)
            
            #line 52 "..\..\Views\TeamRoom\ConfigurePlugins.cshtml"
, Tuple.Create(Tuple.Create("", 2061), Tuple.Create<System.Object, System.Int32>(UrlResolver.MvcAction("SaveProgressionBoardPluginInstance","TeamRoomPlugins", new {teamroomid=teamRoomId})
            
            #line default
            #line hidden
, 2061), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"show-teamroom\"");

            WriteAttribute("href", Tuple.Create(" href=\"", 2189), Tuple.Create("\"", 2267)
            
            #line 53 "..\..\Views\TeamRoom\ConfigurePlugins.cshtml"
, Tuple.Create(Tuple.Create("", 2196), Tuple.Create<System.Object, System.Int32>(UrlResolver.GetAssetShowUrl(string.Format("TeamRoom:{0}", teamRoomId))
            
            #line default
            #line hidden
, 2196), false)
);

WriteLiteral(">");

        }
    }
}
#pragma warning restore 1591
