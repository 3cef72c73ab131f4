/*
 * Reports whether the ActivityTrendingEnabled app setting is true. The setting is read and parsed
 * once, then cached in a static field shared by all instances. A missing or unparseable value
 * counts as false.
 */
using System.Configuration;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ActivityTrendingEnabledPredicateController : IPredicateController
    {
        private static bool? _activtyTrendingEnabled;

        public bool Evaluate()
        {

            _activtyTrendingEnabled ??= (bool.TryParse(ConfigurationManager.AppSettings["ActivityTrendingEnabled"], out var val) && val);

            return _activtyTrendingEnabled.Value;
        }
    }
}
