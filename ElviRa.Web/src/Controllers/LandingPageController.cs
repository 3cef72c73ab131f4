/*
 * Runs the setup flow that a new installation goes through before normal use. Index redirects to
 * the action named by LandingPageProcessor.RequiredLandingPage. Each GET action renders either the
 * "team" view or the "normal" view, with the landing-page service's data in
 * ViewData["landingPage"]. Each POST action passes the posted model to Save, which records the
 * member, settings and optional project, and then returns the next URL as JSON.
 */
using System;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.LandingPage;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Framework;
using ElviRa.Web.Models.LandingPage;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web.Controllers
{
    [LandingPage]
    public class LandingPageController : IceNineController
    {
        private readonly ISecurity _security;
        private readonly ILandingPageService _landingPageService;
        private readonly IMemberService _memberService;
        private readonly IEffortTrackingSettingManager _effortTrackingSettingManager;
        private readonly IEnvironment _environment;
        private readonly IImageService _imageService;
        private readonly IUrlHelper _urlHelper;
        private readonly ILocalizationOverrideService _localizationOverrideService;

        public LandingPageController(ISecurity security, ILandingPageService landingPageService, IMemberService memberService,
            IEffortTrackingSettingManager effortTrackingSettingManager, IEnvironment environment, IImageService imageService, IUrlHelper urlHelper, ILocalizationOverrideService localizationOverrideService)
        {
            _security = security;
            _landingPageService = landingPageService;
            _memberService = memberService;
            _effortTrackingSettingManager = effortTrackingSettingManager;
            _environment = environment;
            _imageService = imageService;
            _urlHelper = urlHelper;
            _localizationOverrideService = localizationOverrideService;
        }

        public ActionResult Index()
        {
            // The action name comes from RequiredLandingPageAction. For example,
            // "UltimateLandingPage" becomes "Ultimate", so the request lands on the Ultimate GET
            // action.
            return RedirectToAction(RequiredLandingPageAction);
        }

        [HttpGet]
        [EnforceCorrectLandingPage]
        public ActionResult Team()
        {
            return ShowTeamLandingPage();
        }

        [HttpPost]
        [EnforceCorrectLandingPage]
        public ActionResult Team(LandingPageViewModel model)
        {
            // POST actions return JSON instead of a redirect, so the calling script must read
            // "next" and navigate to it.
            return ReturnUrlAsJson(Save(model));
        }

        [HttpGet]
        [EnforceCorrectLandingPage]
        public ActionResult Catalyst()
        {
            return ShowNormalLandingPage();
        }

        [HttpPost]
        [EnforceCorrectLandingPage]
        public ActionResult Catalyst(LandingPageViewModel model)
        {
            return ReturnUrlAsJson(Save(model));
        }

        [HttpGet]
        [EnforceCorrectLandingPage]
        public ActionResult Enterprise()
        {
            return ShowNormalLandingPage();
        }

        [HttpPost]
        [EnforceCorrectLandingPage]
        public ActionResult Enterprise(LandingPageViewModel model)
        {
            return ReturnUrlAsJson(Save(model));
        }

        [HttpGet]
        [EnforceCorrectLandingPage]
        public ActionResult Ultimate()
        {
            return ShowNormalLandingPage();
        }

        [HttpPost]
        [EnforceCorrectLandingPage]
        public ActionResult Ultimate(LandingPageViewModel model)
        {
            return ReturnUrlAsJson(Save(model));
        }

        private JsonResult ReturnUrlAsJson(string next)
        {
            // The anonymous property takes the parameter's name, so the body is {"next": "<url>"}.
            return Json(new { next });
        }

      
        public static string RequiredLandingPageAction
        {
            // Replace removes every occurrence of "LandingPage", not only a trailing one.
            get { return LandingPageProcessor.RequiredLandingPage.Replace("LandingPage", ""); }
        }

        private ActionResult ShowNormalLandingPage()
        {
            var landingPageData = _landingPageService.GetDataForLandingPage();
            // When the session uses single sign-on, the first step is disabled.
            landingPageData.DisableFirstStep = _security.IsSingleSignOn;
            ViewData["landingPage"] = landingPageData;
            return View("normal");
        }

        private ActionResult ShowTeamLandingPage()
        {
            var landingPageData = _landingPageService.GetDataForTeamLandingPage();
            ViewData["landingPage"] = landingPageData;
            return View("team");
        }

        private string Save(LandingPageViewModel model)
        {
            // This default URL is what the client is sent to when SimpleSetup is true and no
            // project is created.
            var next = new V1Url().ToString();

            // The member is saved first, before any project work.
            _memberService.SaveLandingPage(model.ToMemberAsset);

            if (!model.SimpleSetup)
            {
                var project = _landingPageService.CreateOrUpdateProject(model);
                // A full setup sends the user to ProjectSelect.ChangeTo, selecting the project
                // that was just created or updated through its token.
                next = _urlHelper.Action("ChangeTo", "ProjectSelect", new { selectedNode = project.Token });
            }

            _effortTrackingSettingManager.EffortTrackingSetting = model.EffortTrackingEnabled;

            // This is reached only if the member and project saves above did not throw, so a
            // failed save leaves the processor unmarked.
            _landingPageService.MarkLandingPageProcessorAsSuccessful();

            if (_environment.IsHosted)
            {
                // The administrative contact email is saved only in a hosted environment.
                _landingPageService.SaveAdministrativeContactEmail(model.MemberDisplayName, model.MemberEmail);
            }

            if (model.SafeAgile)
            {
                // Terminology is switched only when the posted model asks for SAFe.
                _landingPageService.ApplySafeTerminology();
            }
            
            return next;
        }
    }
}
