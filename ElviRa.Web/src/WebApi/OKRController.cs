/*
 * Returns a JSON object that tells the client whether to show OKR links, which warning text to
 * show and which proxy routes and home link to use, built from feature toggles, the platform URL
 * setting and the federated-auth state.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.WebApi
{
    /// <summary>
    /// Supplies the client with OKR settings: whether links show, the warning text and the proxy
    /// routes.
    /// </summary>
    [AuthorizeApi]
    [RoutePrefix("api/okr")]
    public class OKRController : ApiController
    {
        private readonly FeatureToggles _features;
        private readonly ILocalizer _localizer;

        public OKRController(FeatureToggles features, ILocalizer localizer) {
            _features = features;
            _localizer = localizer;
        }

        [HttpGet]
        [Route("config")]
        public HttpResponseMessage GetConfigurationData()
        {
            // showOKRLinks is true only when federated auth is on and a platform URL is set;
            // okrHomeRoom uses the in-app Rooms2 route once OKR is migrated and the configured
            // OKRLink otherwise.
            var configurationData = new {
                showOKRLinks = Security.IsFederatedAuthModuleEnabled && AppSettings.PlatformApiUrl.HasValue,
                noPlatformIdentityWarningMessage = _localizer.Resolve("OKR'PlatformIdentity'NotConfigured"),
                urls = new {
                    keyResults = "api/okrProxy/keyResults",
                    link_keyresults = "api/okrProxy/keyresults_association",
                    unlink_keyResults = "api/okrProxy/remove_keyresult_association",
                    okrHomeRoom = _features.IsOKRMigrated ? new V1Url("~/Rooms2.mvc/okr/objectives/asset").ToString() : _features.OKRLink
                },
                isOKRMigrated = _features.IsOKRMigrated,
                showObjectives = true
                };

            // The anonymous object's property names are the client's contract, so renaming one
            // breaks its callers.
            return Request.CreateResponse(HttpStatusCode.OK, configurationData);
        }
    }
}
