/*
 * Exposes saved-view operations for gadgets as MVC actions, each forwarding its arguments to the
 * injected saved-views service. Where the service returns something, the action sends it back as
 * JSON or as a partial view. Most actions carry attributes that set up room and filter-meta
 * context, keyed on "PanelId", before the service runs; SidebarMenu, GetSavedViewsData and
 * MigrateEpicTreeSavedViews carry none. Payload ids arrive as strings and are parsed into Guids
 * here, not in the service.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.DomainServices.SavedViews;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class SavedViewsController : IceNineController
    {
        private readonly ISavedViewsService _savedViewsService;

        public SavedViewsController(ISavedViewsService savedViewsService)
        {
            _savedViewsService = savedViewsService;
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public void Save(string gadgetPath, string name, string page, bool includeScope = false)
        {
	        _savedViewsService.Save(gadgetPath, name, page, includeScope);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public void Load(string gadgetPath, string payloadId)
        {
            // new Guid throws FormatException when payloadId is not a well-formed Guid string, and
            // ArgumentNullException when it is null, before the service is called.
            _savedViewsService.Load(gadgetPath, new Guid(payloadId));
        }

        [HttpGet]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult List(string gadgetPath)
        {
            // The list response bundles the views with two migration flags; each of the three
            // values is a separate service call on the same gadgetPath.
            var viewModel = new {
                Views = _savedViewsService.List(gadgetPath),
                ShowEpicMigrationTool = _savedViewsService.ShowMigrateEpicTreeSavedViews(gadgetPath),
                IsClassicTreeAfterMigrate = _savedViewsService.IsClassicTreeAfterMigrate(gadgetPath)
            };

            return Json(viewModel);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public void Remove(string gadgetPath, string oidToken)
        {
            _savedViewsService.Remove(oidToken);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public void Undelete(string gadgetPath, string oidToken)
        {
           _savedViewsService.UnDelete(oidToken);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult ShareableUrl(string pageId, string oidToken, string payloadId)
        {
            // payloadId is parsed the same way as in Load, so a malformed id fails here before any
            // URL is created.
            return Json(_savedViewsService.CreateShareableUrl(pageId, oidToken, new Guid(payloadId)));
        }


        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public void Favorite(string oidToken, bool isFavorite)
        {
            _savedViewsService.Favorite(oidToken, isFavorite);
        }

        public ActionResult SidebarMenu()
        {
            // SidebarMenu and GetSavedViewsData read the same service view model; one renders it
            // through the "_saved-views-menu" partial, the other returns it as JSON.
            var viewModel = _savedViewsService.GetSavedViewsViewModel();
            return PartialView("_saved-views-menu", viewModel);
        }

        public JsonResult GetSavedViewsData()
        {
            var viewModel = _savedViewsService.GetSavedViewsViewModel();
            return Json(viewModel);
        }

        [HttpPost]
        public JsonResult MigrateEpicTreeSavedViews()
        {
            var result = _savedViewsService.MigrateEpicTreeSavedViews();
            return Json(result);
        }
    }
}
