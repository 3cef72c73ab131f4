/*
 * Resolves the menu option repository from the service locator on every call. Returns true only if
 * a current page exists and that page has a Concept.
 */
using ElviRa.ServiceLocator;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class CurrentPageHasConceptPredicateController : IPredicateController
    {
        public bool Evaluate()
        {
            var menuOptionRepository = Locator.Resolve<IMenuOptionRepository>();
            
            return (menuOptionRepository.CurrentPage != null && menuOptionRepository.CurrentPage.Concept != null);
        }
    }
}
