/*
 * Returns Global.EffortTracking, which is read on the first Evaluate and cached in a static field
 * for all later instances.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class EffortTrackingEnabledPredicateController : IPredicateController
    {
        private static bool? _effortTrackingEnabled;

        public bool Evaluate()
        {
            _effortTrackingEnabled ??= Global.EffortTracking;
            return _effortTrackingEnabled.Value;
        }
    }
}
