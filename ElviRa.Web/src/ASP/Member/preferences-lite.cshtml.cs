using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Web.WebPages;
using ElviRa.Web.Models;

namespace ASP
{
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Member/preferences-lite.cshtml")]
    public class _Views_Member_preferences_lite_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Member_preferences_lite_cshtml() {
        }

        public override void Execute() {
            var preferences = (PreferencesViewModel)ViewData["preferences"];
            var localizations = (IDictionary<string, string>)ViewData["localizations"];
            var urls = (IDictionary<string, string>)ViewData["urls"];
            var isPreferenceEnabledByName = (IDictionary<string, bool>)ViewData["IsPreferenceEnabledByName"];
            string mountElementId = "member-preferences";

            WriteLiteral("\r\n\r\n<div id=\"member-preferences\" class=\"member-preferences\"></div>\r\n");
            WriteLiteral("<script>\r\n\t(function() {\r\n\t\tvar intialData = {\r\n\t\t\turls: ");
            Write(JsonEncode(urls));
            WriteLiteral(",\r\n\t\t\tpreferences: ");
            Write(JsonEncode(preferences));
            WriteLiteral(",\r\n\t\t\tlocalizations: ");
            Write(JsonEncode(localizations));
            WriteLiteral(",\r\n\t\t\tIsPreferenceEnabledByName: ");
            Write(JsonEncode(isPreferenceEnabledByName));
            WriteLiteral(",\r\n\t\t};\r\n\t\tvar mountElement = document.getElementById(\r\n\t\t\t");
            Write(JsonEncode(mountElementId));
            WriteLiteral("\r\n\t\t);\r\n\r\n\t\tV1Next.entryPoints.UserPreferences(intialData, mountElement);\r\n\t})();\r\n</script>");
        }
    }
}
