/*
 * Evaluates an AggregatePredicate as a logical OR. Each child goes to the injected evaluator in
 * list order, and the first one that passes returns true. An empty list gives false. Entity must
 * be set before Evaluate runs.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class OrPredicateController : IPredicateController, INeedEntity
    {
        private readonly IPredicateEvaluator _evaluator;
        private AggregatePredicate _entity;

        public OrPredicateController(IPredicateEvaluator evaluator)
        {
            _evaluator = evaluator;
        }

        public bool Evaluate()
        {
            foreach (Predicate predicate in _entity.Predicates)
            {
                // With PredicateEvaluator, a null child counts as true, so it alone satisfies the
                // OR.
                if (_evaluator.Evaluate(predicate))
                {
                    return true;
                }
            }

            return false;
        }

        public IEntity Entity
        {
            set { _entity = (AggregatePredicate) value; }
        }
    }

}
