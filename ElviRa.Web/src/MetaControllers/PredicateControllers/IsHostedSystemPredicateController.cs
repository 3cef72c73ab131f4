/*
 * Resolves the environment config from the service locator on each call and returns its IsHosted
 * flag.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsHostedSystemPredicateController : IPredicateController
    {
        public bool Evaluate()
        {
            return ServiceLocator.Locator.Resolve<Config.IEnvironment>().IsHosted;
        }
    }

}
