/*
 * An evaluator that answers true for every predicate, including null. Default holds one shared
 * instance for callers that need no real evaluation.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class NoopPredicateEvaluator : IPredicateEvaluator
    {
        public static readonly IPredicateEvaluator Default = new NoopPredicateEvaluator();

        public bool Evaluate(Predicate predicate)
        {
            return true;
        }
    }
}
