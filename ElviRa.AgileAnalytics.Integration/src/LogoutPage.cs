/*
 * Abandons the session on every load, discarding whatever the logon pages stored.
 */
using System;
using System.Web;
using System.Web.UI;

namespace ElviRa.AgileAnalytics.Integration {
    public class LogoutPage : Page {
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            Session.Abandon();
        }
    }
}
