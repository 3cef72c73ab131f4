/*
 * Returns the configured OKR link from the feature toggles as JSON so the client can build its OKR
 * menu entry.
 */
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using ElviRa.Model;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class OKRMenuController : IceNineController
    {
        private readonly IApplicationSettings _appSettings;
        private readonly FeatureToggles _features;
        private readonly ILocalizer _loc;
        private readonly ISecurity _security;

        public OKRMenuController( ISecurity security, FeatureToggles features, ILocalizer loc, IApplicationSettings appSettings ) {
            _appSettings = appSettings;
            _features = features;
            _loc = loc;
            _security = security;
        }

        /// <summary>
        /// Json is called without JsonRequestBehavior.AllowGet, so MVC refuses GET requests here
        /// and callers must use another verb such as POST.
        /// </summary>
        public JsonResult GetOkrUrl()
        {
            var okrURL = _features.OKRLink;
            return Json(okrURL);
        }
    }
}
