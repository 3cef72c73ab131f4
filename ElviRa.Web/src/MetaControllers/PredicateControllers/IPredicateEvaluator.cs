/*
 * Evaluates a Predicate to a bool.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public interface IPredicateEvaluator
    {
        bool Evaluate(Predicate predicate);
    }
}
