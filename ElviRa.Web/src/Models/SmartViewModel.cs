/*
 * Serves as the base for view models that need URL building, localization, URL resolution or time.
 * Each service is resolved from the locator on first access and cached in a private field for the
 * life of that instance. A view model that never touches a service never resolves it.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models {
    public abstract class SmartViewModel {
        private IUrlHelper _urlHelper;
        private ILocalizer _localizer;
        private IUrlResolver _resolver;
        private ITimeProvider _timeProvider;

        protected IUrlHelper UrlHelper {
            // The ?? assignment caches only a non-null result, so a null from Resolve would be
            // re-resolved on every access.
            get { return _urlHelper ?? (_urlHelper = Locator.Resolve<IUrlHelper>()); }
        }

        protected ILocalizer Localizer {
            get { return _localizer ?? (_localizer = Locator.Resolve<ILocalizer>()); }
        }

        protected IUrlResolver Resolver {
            get { return _resolver ?? (_resolver = Locator.Resolve<IUrlResolver>()); }
        }

        /// <summary>
        /// This is a shortcut that looks up a localization tag through the lazily resolved
        /// localizer.
        /// </summary>
        protected string Localize(string tag) {
            return Localizer.Resolve(tag);
        }

        protected ITimeProvider Time {
            get { return _timeProvider ?? (_timeProvider = Locator.Resolve<ITimeProvider>()); }
        }
    }
}
