/*
 * Registers Analytics for IAnalytics and shares one AnalyticsConfiguration per HTTP request or per
 * thread.
 */
using StructureMap;

namespace ElviRa.Web.DomainServices
{
    public class AnalyticsIocRegistry : Registry
    {
        public AnalyticsIocRegistry()
        {
            For<AnalyticsConfiguration>().HybridHttpOrThreadLocalScoped();

            For<IAnalytics>().Use<Analytics>();
        }
    }
}
