/*
 * Passes Security.AllowLogout straight through as the predicate result.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class CanLogOutController : IPredicateController
    {
        public bool Evaluate()
        {
            return Security.AllowLogout;
        }
    }
}
