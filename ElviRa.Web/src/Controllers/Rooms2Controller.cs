/*
 * Hosts the page for the Rooms2 UI. It passes the view the configured UI and dev URLs, plus two
 * path bases taken from the current request.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class Rooms2Controller : IceNineController
    {
        private IUserSettingsService _userSettings;

        public Rooms2Controller(IUserSettingsService userSettings)
        {
            _userSettings = userSettings;
        }

        public ActionResult Index()
        {
            ViewData["rooms2Url"] = AppSettings.Rooms2UiUrl;
            ViewData["devUrl"] = AppSettings.Rooms2UiDevUrl;
            // Trailing slashes are trimmed, so an application at the site root yields an empty
            // string and "/app/" yields "/app", which keeps joined paths free of doubled slashes.
            ViewData["urlRoot"] = Request.ApplicationPath.TrimEnd('/');
            ViewData["reactUrlBase"] = Request.CurrentExecutionFilePath.TrimEnd('/');
            return View();
        }
    }
}
