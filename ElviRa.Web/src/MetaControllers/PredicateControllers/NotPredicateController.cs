/*
 * Negates a single child predicate. The NotPredicate entity's Predicate is evaluated through the
 * injected evaluator and the result is inverted. A null child is passed on unchanged; with
 * PredicateEvaluator that gives true, so the Not yields false.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class NotPredicateController : IPredicateController, INeedEntity
    {
        private readonly IPredicateEvaluator _evaluator;
        private NotPredicate _entity;

        public NotPredicateController(IPredicateEvaluator evaluator)
        {
            _evaluator = evaluator;
        }

        public bool Evaluate()
        {
            return !_evaluator.Evaluate(_entity.Predicate);
        }

        public IEntity Entity
        {
            set { _entity = (NotPredicate) value; }
        }
    }

}
