using System.CodeDom.Compiler;
using System.Web.WebPages;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;

namespace ASP
{
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Member/_access-token.cshtml")]
    public class _Views_Member__access_token_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Member__access_token_cshtml() {
        }

        public override void Execute() {
            var assetSummary = (SummaryViewModel)ViewData["assetSummary"];
            var grant = (Grant)ViewData["v1Grant"];

            WriteLiteral("\r\n\r\n<div class=\"client-header\">\r\n\t<h3>\r\n\t\t");
            Write(Html.Raw(grant.IconMarkup));
            WriteLiteral("\r\n\t\t<span class=\"client_name\">");
            Write(grant.Name);
            WriteLiteral("</span>\r\n\t</h3>\r\n");
            WriteLiteral("\t<div class=\"oauth2-client-actions\">\r\n\t\t<ul>\r\n\t\t\t<li class=\"client-action\">\r\n");
            WriteLiteral("\t\t\t\t<form class=\"ajaxForm\"");
            WriteValueAttribute("action", Url.Action("RevokeV1Grant"));
            WriteLiteral(" method=\"POST\">\r\n");
            WriteLiteral("\t\t\t\t\t<button name=\"revoke\" type=\"submit\" class=\"cancel-btn\">");
            Write(l("AccessToken'Revoke'Button'Caption"));
            WriteLiteral("</button>\r\n");
            WriteLiteral("\t\t\t\t\t<input type=\"hidden\" name=\"memberOidToken\"");
            WriteValueAttribute("value", assetSummary.OidToken);
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t<input type=\"hidden\" name=\"grantOidToken\"");
            WriteValueAttribute("value", grant.OidToken);
            WriteLiteral(">\r\n\t\t\t\t</form>\r\n\t\t\t</li>\r\n\t\t</ul>\r\n\t</div>\r\n</div>\r\n");
            WriteLiteral("<div class=\"oauth-client-content\">\r\n\t<div>\r\n\t\t<div class=\"title\">");
            Write(l("AccessToken'Type'Label"));
            WriteLiteral("</div>\r\n\t\t<div class=\"registered_at result\">");
            Write(l(grant.Category));
            WriteLiteral("</div>\r\n\t</div>\r\n\t<div>\r\n\t\t<div class=\"title\">");
            Write(l("AccessToken'Number'Label"));
            WriteLiteral("</div>\r\n\t\t<div>");
            Write(grant.Number);
            WriteLiteral("</div>\r\n\t</div>\r\n</div>");
        }

        private void WriteValueAttribute(string name, object value) {
            if (value == null)
                return;
            WriteLiteral(" " + name + "=\"");
            Write(value);
            WriteLiteral("\"");
        }
    }
}
