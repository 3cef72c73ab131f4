/*
 * True when the context manager's ScheduleContext reports IsNull as false. ContextManager must be
 * injected before Evaluate runs.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ScheduleContextIsNotNullPredicateController : IPredicateController, INeedContextManager
    {
        public bool Evaluate()
        {
            return !ContextManager.ScheduleContext.IsNull;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
