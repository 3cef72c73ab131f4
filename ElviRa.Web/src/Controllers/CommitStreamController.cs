/*
 * Serves the CommitStream integration's admin and team-room pages and their JSON configuration
 * endpoints. The page actions read the global configuration from the config storage and put its
 * availability and enabled flags into ViewData. They add action URLs and the admin bootstrap path
 * only when the integration is usable. The JSON actions read or save global and team-room
 * configuration through the same storage. GetAssetAndChildNumbers accepts only a Story or Defect
 * token before asking the CommitStream services for numbers. The global configuration is fetched
 * anew on every check, so one request may read it more than once.
 */
using System.Collections;
using System.Web.Mvc;
using ElviRa.Integrations.CommitStream;
using ElviRa.Model;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class CommitStreamController : IceNineController
    {
        private static readonly string CONTROLLER_NAME = "CommitStream";

        private readonly ICommitStreamConfigStorage _configStorage;
        private readonly IUrlHelper _urlHelper;
        private readonly ICommitStreamServices _commitStreamServices;
        private readonly IOidBuilder _oidBuilder;

        public CommitStreamController(ICommitStreamConfigStorage configStorage,
                                      IUrlHelper urlHelper,
                                      ICommitStreamServices commitStreamServices,
                                      IOidBuilder oidBuilder)
        {
            _urlHelper = urlHelper;
            _commitStreamServices = commitStreamServices;
            _oidBuilder = oidBuilder;
            _configStorage = configStorage;
        }

        public ViewResult Admin()
        {
            // Availability is read here and again for the branch below, each call fetching the
            // global configuration separately.
            ViewData["commitStreamAvailable"] = IsCommitStreamAvailable();

            if (IsCommitStreamAvailable())
            {
                ViewData["ConfigGetUrl"] = _urlHelper.Action("ConfigGet", CONTROLLER_NAME);
                ViewData["ConfigSaveUrl"] = _urlHelper.Action("ConfigSave", CONTROLLER_NAME);
                ViewData["ServiceAdminBootstrapUrl"] = _configStorage.GetAdminBootstrapPath();
            }
            return View();
        }

        public ViewResult TeamRoomAdmin(string id)
        {
            // Unlike Admin, this page requires both the available and enabled flags before it
            // exposes any configuration URLs.
            var commitStreamConfigDTO = _configStorage.GetGlobalConfig();
            
            ViewData["commitStreamAvailable"] = commitStreamConfigDTO.available;
            ViewData["commitStreamEnabled"] = commitStreamConfigDTO.enabled;

            if (commitStreamConfigDTO.available && commitStreamConfigDTO.enabled)
            {
                // The team-room oid token is built by prefixing the id, e.g. id "42" becomes
                // "TeamRoom:42", and is carried as a route value for ConfigTeamRoomGet.
                ViewData["ConfigGetUrl"] = _urlHelper.Action("ConfigTeamRoomGet", CONTROLLER_NAME, new { teamRoomOidToken = $"TeamRoom:{id}"});
                ViewData["ConfigSaveUrl"] = _urlHelper.Action("ConfigTeamRoomSave", CONTROLLER_NAME);
                ViewData["ServiceAdminBootstrapUrl"] = _configStorage.GetAdminBootstrapPath();
            }

            return View();
        }


		public ViewResult TeamRoomPanel(string instanceId, string digestId, string apiKey, string mentionDetailUrlTemplate, string teamRoomOidToken)
		{
			var commitStreamConfigDTO = _configStorage.GetGlobalConfig();

			ViewData["commitStreamAvailable"] = commitStreamConfigDTO.available;
			ViewData["commitStreamEnabled"] = commitStreamConfigDTO.enabled;


			// Only availability gates the panel data here, not the enabled flag placed in ViewData
			// above.
			if (IsCommitStreamAvailable())
			{
				// Instance, digest, API key and service URL all come from the stored team-room
				// configuration; only mentionDetailUrlTemplate is taken from the request.
				var teamRoomConfig = _configStorage.GetTeamRoomConfig(teamRoomOidToken);

				ViewData["instanceId"] = teamRoomConfig.instanceId;
				// The view key "digestId" is filled from the configuration's globalDigestId.
				ViewData["digestId"] = teamRoomConfig.globalDigestId;
				ViewData["apiKey"] = teamRoomConfig.apiKey;
				ViewData["mentionDetailUrlTemplate"] = mentionDetailUrlTemplate;
				ViewData["appUrl"] = teamRoomConfig.serviceUrl;
			}

			return View();
		}

		public JsonResult ConfigGet()
        {
            var dto = _configStorage.GetGlobalConfig();
            return Json(dto);
        }

        /// <summary>
        /// Echoes back the DTO as received rather than re-reading it from storage after saving.
        /// </summary>
        [HttpPost]
        public JsonResult ConfigSave(CommitStreamConfigDTO config)
        {
            _configStorage.Save(config);
            return Json(config);
        }

        public JsonResult ConfigTeamRoomGet(string teamRoomOidToken)
        {
            var dto = _configStorage.GetTeamRoomConfig(teamRoomOidToken);

            // The "CommitStream" feature visibility overrides the stored flag: when the feature is
            // hidden the returned DTO reports enabled as false, and this method does not save that
            // change.
            if (!IsCommitStreamEnabled())
            {
                dto.enabled = false;
            }

            return Json(dto);
        }

        private bool IsCommitStreamEnabled()
        {
            return VisibilityExtensions.IsFeatureVisible("CommitStream");
        }

        [HttpPost]
        public JsonResult ConfigTeamRoomSave(CommitStreamConfigModeDTO config)
        {
            _configStorage.SaveTeamRoomConfig(config);
            return Json(config);
        }

        public JsonResult GetAssetAndChildNumbers(string oidToken)
        {
            var assetAndChildNumbers = new ArrayList();
            var oid = _oidBuilder.TryBuildOidWith(oidToken);
            // Rejects the token with AssetMissingException before any service call when it does
            // not build to a usable Story or Defect oid.
            ThrowIfBadOrUnSupported(oid);

            assetAndChildNumbers = _commitStreamServices.GetAssetAndChildNumbers(oid);
            return Json(new { relatedItemsNumbers = assetAndChildNumbers });
        }

        private static void ThrowIfBadOrUnSupported(Oid oid)
        {
            // The null check runs first, so a token that builds to the null oid is rejected before
            // its asset type is read.
            ThrowIfNullOid(oid);
            ThrowIfNotSupportedAssetType(oid);
        }

        private static void ThrowIfNotSupportedAssetType(Oid oid)
        {
            // Ordinal, case-sensitive token comparison; only the exact tokens "Story" and "Defect"
            // pass.
            if (oid.AssetType.Token != "Story" && oid.AssetType.Token != "Defect")
            {
                throw new AssetMissingException();
            }
        }

        private static void ThrowIfNullOid(Oid oid)
        {
            if (oid == Oid.Null)
            {
                throw new AssetMissingException();
            }
        }

        /// <summary>
        /// Reads only the available flag; the enabled flag plays no part in this check.
        /// </summary>
        private bool IsCommitStreamAvailable()
        {
            var commitStreamConfigDTO = _configStorage.GetGlobalConfig();
            return commitStreamConfigDTO.available;
        }
    }
}
