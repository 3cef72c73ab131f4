/*
 * Evaluates an AggregatePredicate as a logical AND. Each child is passed back to the injected
 * evaluator in list order, and evaluation stops at the first false. An empty Predicates list
 * yields true. The Entity setter must run before Evaluate.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class AndPredicateController : IPredicateController, INeedEntity
    {
        private readonly IPredicateEvaluator _evaluator;
        private AggregatePredicate _entity;

        public AndPredicateController(IPredicateEvaluator evaluator)
        {
            _evaluator = evaluator;
        }

        public bool Evaluate()
        {
            // A null child reaches the evaluator unchanged; with PredicateEvaluator a null counts
            // as true, so it never fails the AND.
            foreach (Predicate predicate in _entity.Predicates)
            {
                if (!_evaluator.Evaluate(predicate))
                {
                    return false;
                }
            }

            return true;
        }

        public IEntity Entity
        {
            set { _entity = (AggregatePredicate) value; }
        }
    }
}
