/*
 * True when the injected context manager reports at least one active timebox. ContextManager must
 * be set before Evaluate is called.
 */
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class AnyActiveIterationsInContextPredicateController : IPredicateController, INeedContextManager
    {
        public bool Evaluate()
        {
            return ContextManager.ActiveTimeboxes.Count() > 0;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
