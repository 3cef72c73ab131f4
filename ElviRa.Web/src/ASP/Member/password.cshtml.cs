using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;

namespace ASP
{
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Member/password.cshtml")]
    public class _Views_Member_password_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Member_password_cshtml() {
        }

        public override void Execute() {
            string passRequired = (string)ViewData["passRequired"];
            string passRequiredConfirm = (string)ViewData["passRequiredConfirm"];
            string formTitle = (string)ViewData["FormTitle"];
            string saveText = (string)ViewData["SaveText"];
            string cancelText = (string)ViewData["CancelText"];

            WriteLiteral("\r\n\r\n<div class=\"change-password\">\r\n\r\n");
            using (Html.BeginForm("ChangePassword", "Member", FormMethod.Post)) {
                Write(Html.AntiForgeryToken());
                WriteLiteral("\t\t<div class=\"labels\">");
                Write(formTitle);
                WriteLiteral("</div>\r\n");
                WriteLiteral("\t\t<div class=\"other-controls\">\r\n");
                WriteLiteral("\t\t\t<div><input id=\"password\" name=\"password\" type=\"password\"/>\r\n\t\t\t</div>\r\n");
                WriteLiteral("\t\t\t<div><input name=\"passwordconfirmation\" type=\"password\"/>\r\n\t\t\t</div>\r\n");
                WriteLiteral("\t\t\t<div class=\"messages\"></div>\r\n");
                WriteLiteral("\t\t\t<button id=\"save-button\" class=\"confirm-btn\" type=\"submit\"");
                WriteLiteral(" onclick=\"V1Next.entryPoints.Admin.ChangePassword(this, {passRequired: '");
                Write(passRequired);
                WriteLiteral("', passRequiredConfirm: '");
                Write(passRequiredConfirm);
                WriteLiteral("'});\">");
                Write(saveText);
                WriteLiteral("</button>\r\n");
                WriteLiteral("\t\t\t<button class=\"button cancel-btn\" type=\"button\" onclick=\"V1Next.Actions.Modal.close();\">");
                Write(cancelText);
                WriteLiteral("</button>\r\n\t\t</div>\r\n");
            }
            WriteLiteral("\r\n</div>");
        }
    }
}
