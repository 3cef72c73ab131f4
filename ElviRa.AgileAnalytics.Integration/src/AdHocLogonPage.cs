/*
 * Handles the ad hoc analytics sign-on request. A request without an Action goes back to the
 * enterprise GoAdHoc endpoint, and Fail answers 401 at once. Any other action has its signed
 * fields read by AnalyticsIntegrator. Logon puts the user name and member key in session and
 * redirects to Gateway.aspx. When rdReport is present, it first saves a rebuilt rdPage.aspx query
 * in session. Verify compares the request's member key with the one in session, then either
 * redirects again or abandons the session.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;

namespace ElviRa.AgileAnalytics.Integration {
    public class AdHocLogonPage : Page {
        /// <summary>
        /// Query keys from the signed sign-on handshake; they are left out when the rest of the
        /// query is forwarded to the report page, and the match is case-sensitive.
        /// </summary>
        private static readonly string[] V1QueryParameters = new[] { "Action", "UserName", "MemberKey", "ProjectKey", "Nonce", "Signature", "v1FeatureGuidance" };

        private readonly EnterpriseConfiguration _enterprise;

        public AdHocLogonPage() {
            _enterprise = new EnterpriseConfiguration();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            string action = Request["Action"];

            if (string.IsNullOrEmpty(action)) {
                SendToEnterprise("?" + Request.QueryString);
                return;
            }

            if (action == "Fail") {
                Response.StatusCode = 401;
                RespondWithStatus("Unknown User");
                return;
            }

            AnalyticsIntegrator integrator = GetIntegrator();

            if (action == "Verify") {
                Verify(integrator);
            }

            if (!integrator.IsValid) {
                Response.StatusCode = 401;
                RespondWithStatus("The Integration Code is invalid or out of sync.");
                return;
            }

            if (action == "Logon") {
                Logon(integrator);
            } else if (action == "Test") {
                Test();
            }
        }

        private void Test() {
            RespondWithStatus("Analytics integration is successful.");
        }

        private void Logon(AnalyticsIntegrator integrator) {
            Session["rdUserName"] = integrator.UserName;
            Session["iptMemberKey"] = integrator.MemberKey;

            SendToAdHoc();
        }

        private void Verify(AnalyticsIntegrator integrator) {
            // A match clears any saved ahRedirectURL before redirecting, so SendToAdHoc can store
            // a fresh one; a mismatch discards the whole session and returns the browser to the
            // enterprise with no parameters.
            if (integrator.MemberKey == (string)Session["iptMemberKey"]) {
                Session.Remove("ahRedirectURL");
                SendToAdHoc();
            } else {
                Session.Abandon();
                SendToEnterprise(string.Empty);
            }
        }

        private void SendToAdHoc() {
            // Response.Redirect ends the request, so SendToAdHocReport runs only when rdReport is
            // present.
            if (Request.QueryString["rdReport"] == null) {
                Response.Redirect("Gateway.aspx");
            }

            SendToAdHocReport();
        }

        private void SendToAdHocReport() {
            StringBuilder redirectUrl = new StringBuilder("rdPage.aspx?");
            var keys = Request.QueryString.Keys.Cast<object>().Where(key => !V1QueryParameters.Contains(key));

            foreach (object key in keys) {
                if (redirectUrl.Length > 0) {
                    redirectUrl.Append("&");
                }

                // QueryString hands back decoded values, so each is encoded again; for example a
                // value "x y" is written as "x+y".
                redirectUrl.AppendFormat("{0}={1}", key, HttpUtility.UrlEncode(Request.QueryString[key.ToString()]));
            }

            // Gateway.aspx is reached with no parameters, so the report query travels to it only
            // through this session entry.
            Session["ahRedirectURL"] = redirectUrl;
            Response.Redirect("Gateway.aspx");
        }

        private void RespondWithStatus(string value) {
            Response.Write(value);
            // Response.End stops processing, so no page markup is rendered after the status text.
            Response.End();
        }

        private AnalyticsIntegrator GetIntegrator() {
            AnalyticsIntegrator integrator = new AnalyticsIntegrator(_enterprise.SigningKey);
            integrator.FromVariables(new HttpRequestVariables(Request));
            return integrator;
        }

        private void SendToEnterprise(string parameters) {
            var url = _enterprise.Url;
            // Whether or not the setting ends in a slash, "app" and "app/" both give
            // "app/AnalyticsIntegration.mvc/GoAdHoc" followed by the parameters.
            if (!url.EndsWith("/")) {
                url += "/";
            }
            url = url + @"AnalyticsIntegration.mvc/GoAdHoc" + parameters;
            Response.Redirect(url);
        }
    }
}
