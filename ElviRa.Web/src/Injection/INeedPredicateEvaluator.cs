/*
 * Setter-only hook through which an IPredicateEvaluator is supplied.
 */
using ElviRa.Web.MetaControllers.PredicateControllers;

namespace ElviRa.Web.Injection
{
    public interface INeedPredicateEvaluator
    {
        IPredicateEvaluator PredicateEvaluator { set; }
    }
}
