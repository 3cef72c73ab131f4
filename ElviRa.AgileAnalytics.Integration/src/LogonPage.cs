/*
 * Handles the main analytics sign-on. It first settles where a successful logon should return,
 * then routes by the Action value. Without an Action the browser goes to the enterprise Go
 * endpoint with the original query; otherwise the signed fields are checked and a bad signature
 * ends in a 401. Logon and Dashboard both store the member key, project key and feature guidance
 * in session before redirecting. Dashboard goes to a RoomBoard process with the room-related query
 * values; Logon goes to the return URL, or to rdPage.aspx with the forwarded report query.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;

namespace ElviRa.AgileAnalytics.Integration {
    public class LogonPage : Page {
        private static readonly string[] V1QueryParameters = new[] { "Action", "UserName", "MemberKey", "ProjectKey", "Nonce", "Signature", "v1FeatureGuidance" };

        private readonly EnterpriseConfiguration _enterprise;

        public LogonPage() {
            _enterprise = new EnterpriseConfiguration();

        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // A return URL saved in session wins; otherwise one is derived from the referrer.
            string returnUrl = (string)Session["rdLogonReturnURL"];

            if (string.IsNullOrEmpty(returnUrl)) {
                Uri referrer = Request.UrlReferrer;
                // A referrer to rdPage with "Tabs.Dashboards.Room" in its query keeps that query,
                // gets rdProcess=EventHandlers and rdTaskID=RefreshSession set or overwritten, and
                // is sent to rdProcess.aspx; any other referrer, or none, falls back to
                // rdPage.aspx.
                if (referrer != null && referrer.AbsolutePath.Contains("rdPage") && referrer.Query.Contains("Tabs.Dashboards.Room")) {
                    var query = HttpUtility.ParseQueryString(referrer.Query);
                    query["rdProcess"] = "EventHandlers";
                    query["rdTaskID"] = "RefreshSession";
                    returnUrl = "rdProcess.aspx?" + query.ToString();
                } else {
                    returnUrl = "rdPage.aspx";
                }
            }

            string action = Request["Action"];

            if (string.IsNullOrEmpty(action)) {
                SendToEnterprise("?" + Request.QueryString);
                return;
            }

            AnalyticsIntegrator integrator = GetIntegrator();

            // There is no Fail or Verify action here, so every non-empty Action must carry a valid
            // signature.
            if (!integrator.IsValid) {
                Response.StatusCode = 401;
                RespondWithStatus("The Integration Code is invalid or out of sync.");
                return;
            }

            // An Action other than Logon, Test or Dashboard leads to no redirect, and the page
            // renders normally.
            if (action == "Logon") {
                Logon(integrator, returnUrl);
            }
            else if (action == "Test") {
                RespondWithStatus("Analytics integration is successful.");
            } else if (action == "Dashboard") {
                // ParseQueryString("") gives an empty collection whose ToString URL-encodes names
                // and values when building the redirect query.
                NameValueCollection globalVariables = HttpUtility.ParseQueryString("");
                // rdUserName receives the member key here, as in Logon, not the UserName field.
                Session["rdUserName"] = integrator.MemberKey;
                Session["iptMemberKey"] = integrator.MemberKey;
                Session["iptProjectKey"] = integrator.ProjectKey;
                Session["v1FeatureGuidance"] = integrator.FeatureGuidance;
                globalVariables["rdProcess"] = "Integrations";
                globalVariables["rdTaskID"] = "RoomBoard";
                globalVariables["project"] = Request["project"];
                globalVariables["schedule"] = Request["schedule"];
                globalVariables["program"] = Request["program"];
                globalVariables["room"] = Request["room"];
                globalVariables["board"] = Request["board"];
                globalVariables["admin"] = Request["admin"];
                Response.Redirect("rdProcess.aspx?" + globalVariables.ToString());
            }
        }

        private void Logon(AnalyticsIntegrator integrator, string logonReturnUrl) {
            Session["rdUserName"] = integrator.MemberKey;
            Session["iptMemberKey"] = integrator.MemberKey;
            Session["iptProjectKey"] = integrator.ProjectKey;
            Session["v1FeatureGuidance"] = integrator.FeatureGuidance;

            if (Request.QueryString["rdReport"] == null) {
                // Response.Redirect ends the request, so the report query is forwarded only when
                // rdReport is present.
                Response.Redirect(logonReturnUrl);
            }

            SendToAnalyticsReport();
        }

        private void SendToAnalyticsReport() {
            StringBuilder parameters = new StringBuilder();
            // Sign-on fields are dropped, with case-sensitive matching, so only report parameters
            // reach rdPage.aspx.
            var keys = Request.QueryString.Keys.Cast<object>().Where(key => !V1QueryParameters.Contains(key));
            foreach (object key in keys) {
                if (parameters.Length > 0) {
                    parameters.Append("&");
                }

                parameters.AppendFormat("{0}={1}", key, Request.QueryString[key.ToString()]);
            }

            Response.Redirect(string.Format("rdPage.aspx?{0}", parameters));
        }

        private void RespondWithStatus(string value) {
            Response.Write(value);
            Response.End();
        }

        private AnalyticsIntegrator GetIntegrator() {
            AnalyticsIntegrator integrator = new AnalyticsIntegrator(_enterprise.SigningKey);
            integrator.FromVariables(new HttpRequestVariables(Request));
            return integrator;
        }

        private void SendToEnterprise(string parameters) {
            var url = _enterprise.Url;
            if (!url.EndsWith("/")) {
                url += "/";
            }
            // A configured URL of "app" becomes "app/AnalyticsIntegration.mvc/Go" followed by the
            // original query.
            url = url + @"AnalyticsIntegration.mvc/Go" + parameters;
            Response.Redirect(url);
        }
    }
}
