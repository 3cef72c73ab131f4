/*
 * Reports the IsEnabled flag of the IdeasConfig given to the constructor. The answer therefore
 * comes from that config object, not from the ideas service.
 */
using ElviRa.Domain.Ideas;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsIdeasEnabledPredicateController : IPredicateController
    {
        private readonly IdeasConfig _config;

        public IsIdeasEnabledPredicateController(IdeasConfig config)
        {
            _config = config;
        }

        public bool Evaluate()
        {
            return _config.IsEnabled;
        }
    }

}
