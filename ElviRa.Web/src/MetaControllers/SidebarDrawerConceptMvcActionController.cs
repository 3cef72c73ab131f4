/*
 * Drawer link whose MVC URL also carries a concept route value taken from the current page in the
 * menu option repository.
 */
using ElviRa.Web.Helpers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class SidebarDrawerConceptMvcActionController : SidebarDrawerMvcActionController
    {
        private IMenuOptionRepository MenuOptionRepository { get; }
        public SidebarDrawerConceptMvcActionController(IUrlHelper urlHelper, IMenuOptionRepository menuOptionRepository) : base(urlHelper)
        {
            MenuOptionRepository = menuOptionRepository;
        }

        public override string GetUrl()
        {
            // The null-conditional chain yields a null concept when the repository or its current
            // page is null, instead of throwing.
            return UrlHelper.Action(MvcActionEntity.Entity.Action, MvcActionEntity.Entity.Controller, new {concept = MenuOptionRepository?.CurrentPage?.Concept});
        }
    }
}
