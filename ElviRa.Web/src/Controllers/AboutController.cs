/*
 * Serves an about page and a downloadable support report. Index builds an AboutViewModel from the
 * login state and application settings. Ajax callers get only the partial view; full page loads
 * render the "lite" layout with the user's theme. Support renders a Razor view to an HTML string
 * and sends it back as a file download.
 */
using System.Text;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

using System.Web.Mvc;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.NotRequired, SkipLogin = true), AllowCollaboratorAccess(true)]
    public class AboutController : IceNineController
    {
        private readonly ISecurity _security;
        private readonly IResolver _locator;
        private readonly IApplicationSettings _appSettings;
        private readonly IUserSettingsService _userSettingsService;


        public AboutController(ISecurity security, IApplicationSettings appSettings, IResolver locator, IUserSettingsService userSettingsService)
        {
            _security = security;
            _appSettings = appSettings;
            _locator = locator;
            _userSettingsService = userSettingsService;
        }
        
        public ActionResult Index()
        {
            Security.Login();
            var viewModel = new AboutViewModel(_security.IsLoggedIn, _appSettings);
            // Ajax requests get the bare partial, which carries no theme entry in its view data.
            if (Request.IsAjaxRequest())
            {
                return PartialView(viewModel);
            }
            // The second argument of View is the master (layout) name, so full page loads use the
            // "lite" layout.
            var view = View("index", "lite", viewModel);
            view.ViewData["theme"] = _userSettingsService.Theme;
            return view;
        }

        public ActionResult Support()
        {
            Security.Login();
            var dict = new ViewDataDictionary
                {
                    { "report", _locator.Resolve<SupportReportViewModel>() }
                };

            var result = RazorUtility.GetRazorViewAsString(dict, "~/Views/About/support.cshtml");

            var fileContents = Encoding.UTF8.GetBytes(result);

            // Passing a download name makes the browser save the response as support-report.html
            // instead of showing it.
            return File(fileContents, "text/html", "support-report.html");
        } 
    }
}
