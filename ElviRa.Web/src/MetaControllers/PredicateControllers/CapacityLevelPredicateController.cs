/*
 * Compares the capacity level manager's current Level with the Level stored on the
 * CapacityLevelPredicate entity. Both properties must be injected before Evaluate runs. An entity
 * of any other type fails the cast.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class CapacityLevelPredicateController : IPredicateController, INeedEntity, INeedCapacityLevelManager
    {
        public bool Evaluate()
        {
            return CapacityLevelManager.Level == ((CapacityLevelPredicate)Entity).Level;
        }

        public IEntity Entity { private get; set; }
        public ICapacityLevelManager CapacityLevelManager { private get; set; }
    }
}
