/*
 * Reports whether closed scopes are shown by parsing the current value of the
 * "System/ContextTree/CheckClosed" resolver as a boolean; bool.Parse throws on any other text.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Services;
using ElviRa.Meta;

namespace ElviRa.Web.Filters {
    public class SystemContext : ISystemContext
    {
        public bool ShowClosedScopes() {
            var filterMeta = Locator.Resolve<IFilterMeta>();
            var res = filterMeta.GetResolver("System/ContextTree/CheckClosed");
            return bool.Parse(res.LoadCurrentValue());
        }
    }
}
