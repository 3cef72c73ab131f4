/*
 * Treats the entity's Name as a feature name and returns its visibility through the
 * IsFeatureVisible extension. The entity is stored untyped and cast to NamedFeaturePredicate on
 * each Evaluate, so a wrong type fails at that point.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class NamedFeaturePredicateController : IPredicateController, INeedEntity
    {
        private IEntity _entity;

        public bool Evaluate()
        {
            NamedFeaturePredicate entity = (NamedFeaturePredicate) _entity;

            return entity.Name.IsFeatureVisible();
        }

        public IEntity Entity
        {
            set { _entity = value; }
        }
    }
}
