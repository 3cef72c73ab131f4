/*
 * Reads the ImportWindowsEnabled app setting once and caches it statically. The result is true
 * only if the value parses as boolean true.
 */
using System.Configuration;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ImportWindowsEnabledPredicateController : IPredicateController
    {
        private static bool? _importWindowsEnabled;

        public bool Evaluate()
        {
            _importWindowsEnabled ??= bool.TryParse(ConfigurationManager.AppSettings["ImportWindowsEnabled"], out bool b) && b;
            return _importWindowsEnabled.Value;
        }
    }
}
