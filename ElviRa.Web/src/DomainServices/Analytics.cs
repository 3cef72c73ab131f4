/*
 * Exposes the analytics settings and the current user's identifiers through IAnalytics. Settings
 * come from the injected AnalyticsConfiguration, the user name from the security ticket, and the
 * member and project keys from the context manager. Every property reads its source again on each
 * access, and nothing is cached here.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices
{
    public class Analytics : IAnalytics
    {
        private readonly IContextManager _contextManager;
        private readonly AnalyticsConfiguration _config;

        public Analytics(IContextManager contextManager, AnalyticsConfiguration config)
        {
            _contextManager = contextManager;
            _config = config;
        }

        public bool IsEnabled
        {
            // Both conditions must hold: the Analytics feature must be visible and the configured
            // flag must be true.
            get { return ElviRa.Web.Visibility.VisibilityExtensions.IsFeatureVisible("Analytics") && _config.Enabled; }
        }

        public string BaseUrl
        {
            get { return _config.Url; }
        }

        public string SigningKey
        {
            get { return _config.SigningKey; }
        }

        public string Username
        {
            get { return ElviRa.Web.Security.Ticket.Principal; }
        }

        public string MemberKey
        {
            get { return _contextManager.MemberContext.Key.ToString(); }
        }

        public string ProjectKey
        {
            get
            {
                // When no primary scope is set, the default scope's key is returned instead.
                Oid key = _contextManager.PrimaryScopeContext;
                if (key.IsNull)
                    key = _contextManager.DefaultScope;
                return key.Key.ToString();
            }
        }
    }
}
