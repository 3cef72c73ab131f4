/*
 * Manages CommitStream settings at two levels, global and per team room, through one config
 * storage. Admin and TeamRoomAdmin build a view model from stored config, and they add the config,
 * platform URLs, stream id and save URL to ViewData only when the model is available; otherwise
 * the view gets just the flag. The save endpoints store the posted config and echo it back as
 * JSON. ConfigTeamRoomGet returns a room's config but reports enabled as false while the
 * CommitStream feature is not visible.
 */
using System.Web.Mvc;
using ElviRa.Model;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Integrations.CommitStreamNew;
using ElviRa.Web.Models;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class CommitStreamNewController : IceNineController
    {
        /// <summary>
        /// Used when generating save URLs so they route back to this controller.
        /// </summary>
        private static readonly string CONTROLLER_NAME = "CommitStreamNew";

        private readonly IPlatformCommitStreamConfigStorage _configStorage;
        private readonly IUrlHelper _urlHelper;
        private readonly IOidBuilder _oidBuilder;

        public CommitStreamNewController(IPlatformCommitStreamConfigStorage configStorage, IUrlHelper urlHelper, IOidBuilder oidBuilder)
        {
            _configStorage = configStorage;
            _urlHelper = urlHelper;
            _oidBuilder = oidBuilder;
        }

        public ViewResult Admin()
        {
            var config = _configStorage.GetGlobalConfig();

            var model = new PlatformCommitStreamInstanceViewModel(config);

            ViewData["commitStreamAvailable"] = model.Available;

            if (model.Available)
            {
                ViewData["commitStreamConfig"] = config;
                ViewData["configSaveUrl"] = _urlHelper.Action("ConfigSave", CONTROLLER_NAME);
                ViewData["platformProxyUrl"] = model.PlatformProxyUrl;
                ViewData["platformUrl"] = model.PlatformUrl;
                ViewData["streamId"] = model.StreamId;
            }

            return View();
        }

        [HttpPost]
        public JsonResult ConfigSave(PlatformCommitStreamInstanceConfig config)
        {
            _configStorage.Save(config);
            return Json(config);
        }

        public ViewResult TeamRoomAdmin(string id)
        {
            // The route id is joined into a token such as "TeamRoom:1234". An id that does not
            // form a valid oid gives a null oid and an AssetMissingException, and storage is never
            // queried.
            var teamRoomOid = _oidBuilder.TryBuildOidWith("TeamRoom:" + id);
            if (teamRoomOid.IsNull)
            {
                throw new AssetMissingException();
            }

            var config = _configStorage.GetTeamRoomConfig(teamRoomOid.Token);
            // The room model combines the global config with the room's own config, so room
            // availability depends on the global setup. The view flag is named commitStreamEnabled
            // but holds model.Available.
            var model = new PlatformCommitStreamTeamRoomViewModel(_configStorage.GetGlobalConfig(), config);

            ViewData["commitStreamEnabled"] = model.Available;

            if (model.Available)
            {
                ViewData["commitStreamConfig"] = config;
                ViewData["proxyUrl"] = model.PlatformProxyUrl;
                ViewData["platformUrl"] = model.PlatformUrl;
                ViewData["configSaveUrl"] = _urlHelper.Action("ConfigTeamRoomSave", CONTROLLER_NAME);
                ViewData["globalStreamId"] = model.GlobalStreamId;
            }

            return View();
        }

        public JsonResult ConfigTeamRoomGet(string teamRoomOidToken)
        {
            var config = _configStorage.GetTeamRoomConfig(teamRoomOidToken);

            // Only the flag on the returned config is cleared; nothing is saved, so the stored
            // value stays as it was.
            if (!IsCommitStreamEnabled())
            {
                config.enabled = false;
            }

            return Json(config);
        }
        
        private bool IsCommitStreamEnabled() {
            return VisibilityExtensions.IsFeatureVisible("CommitStream");
        }

        [HttpPost]
        public JsonResult ConfigTeamRoomSave(PlatformCommitStreamTeamRoomConfig config)
        {
            _configStorage.SaveTeamRoomConfig(config);
            return Json(config);
        }
    }
}
