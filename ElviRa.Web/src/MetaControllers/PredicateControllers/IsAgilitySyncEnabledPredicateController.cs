/*
 * Reports whether agility sync is enabled by returning the Enabled flag of the injected
 * configuration, which is read again on every evaluation.
 */
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsAgilitySyncEnabledPredicateController : IPredicateController
    {
        private readonly AgilitySyncConfiguration _agilitySyncConfig;

        public IsAgilitySyncEnabledPredicateController(AgilitySyncConfiguration agilitySyncConfig)
        {
            _agilitySyncConfig = agilitySyncConfig;
        }

        public bool Evaluate()
        {
            return _agilitySyncConfig.Enabled;
        }
    }
}
