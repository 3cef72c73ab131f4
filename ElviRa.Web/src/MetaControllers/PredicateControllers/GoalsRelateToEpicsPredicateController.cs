/*
 * Returns Global.GoalsRelateToEpics, which is captured on the first Evaluate and cached statically
 * for the rest of the process.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class GoalsRelateToEpicsPredicateController : IPredicateController
    {
        private static bool? _goalsRelateToEpics;

        public bool Evaluate()
        {
            _goalsRelateToEpics ??= Global.GoalsRelateToEpics;
            return _goalsRelateToEpics.Value;
        }
    }
}
