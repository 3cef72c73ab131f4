/*
 * Builds the app chrome view model by handing the injected menu option repository to a new
 * AppChromeViewModel on each Build call, so nothing is cached here.
 */
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.DomainServices
{
    public class AppChromeBuilder : IBuildAppChromeViewModel
    {
        private readonly IMenuOptionRepository _menuOptionRepository;

        public AppChromeBuilder(IMenuOptionRepository menuOptionRepository)
        {
            _menuOptionRepository = menuOptionRepository;
        }

        public AppChromeViewModel Build() => new AppChromeViewModel(_menuOptionRepository);
    }
}
