/*
 * Renders an admin partial for switching the Agility sync link on or off, and adds an endpoint
 * that redirects authorized users to the configured URL. Admin, Enable and Disable all render the
 * "Admin" partial. Enable and Disable change the injected _config and then save it through the
 * config writer. Go reads the same _config to decide whether to redirect.
 */
using System.Web.Mvc;
using ElviRa.Localization;
using ElviRa.SystemConfig;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers {
    public class AgilitySyncController : IceNineController {
        private readonly AgilitySyncConfiguration _config;
        private readonly ILocalizerResolver _localizer;
        private readonly IConfigWriter _configWriter;

        public AgilitySyncController(
            AgilitySyncConfiguration config,
            ILocalizerResolver localizer,
            IConfigWriter configWriter) {

            _config = config;
            _localizer = localizer;
            _configWriter = configWriter;
        }

        public ActionResult Admin() {
            return PartialView(
                "Admin",
                new AgilitySyncConfigurationViewModel(_config));
        }

        [HttpPost]
        public ActionResult Enable(AgilitySyncConfigurationViewModel model) {
            // An invalid model re-renders the posted values as they are, and nothing is written to
            // config.
            if(!ModelState.IsValid) {
                return PartialView("Admin", model);
            }

            // Url is taken from the model only here; Disable keeps the stored Url.
            _config.Enabled = true;
            _config.Url = model.Url;
            // Saves after both Enabled and Url are set, so the written config holds the pair
            // together.
            _config.WriteTo(_configWriter);

            return PartialView("Admin", new AgilitySyncConfigurationViewModel(_config) { Success = true });
        }

        [HttpPost]
        public ActionResult Disable() {
            _config.Enabled = false;
            _config.WriteTo(_configWriter);

            return PartialView(
                "Admin",
                new AgilitySyncConfigurationViewModel(_config) { Success = true });
        }

        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, NoDelegate = true)]
        public ActionResult Go() {

            // When sync is off, the response is a localized error text instead of a redirect.
            if(!_config.Enabled) {
                return Content(_localizer.Resolve("Error'AgilitySyncDisabled"));
            }

            return Redirect(_config.Url);
        }
    }
}
