/*
 * Passes through the IsEnabled flag of the IAnalytics service supplied to the constructor. No
 * entity or context is consulted.
 */
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsAnalyticsEnabledPredicateController : IPredicateController
    {
        private readonly IAnalytics _analytics;

        public IsAnalyticsEnabledPredicateController(IAnalytics analytics)
        {
            _analytics = analytics;
        }

        public bool Evaluate()
        {
            return _analytics.IsEnabled;
        }
    }
}
