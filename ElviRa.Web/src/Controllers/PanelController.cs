/*
 * Edits one panel of a planning room. Edit loads the room, the panel by its Guid and the panel's
 * type, then flattens them into a PlanningRoomPanelConfiguration in ViewData. Update sends the
 * edited values to the planning room service and echoes the panel id as JSON. Both actions first
 * establish the room context and then require the EditRoom right for that room, in that order
 * through Order 1 and 2.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.Controllers.FilterAttributes;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class PanelController : IceNineController
    {
        private readonly IPlanningRoomService _planningRoomService;
        private readonly ILocalizer _localizer;


        public PanelController(IPlanningRoomService planningRoomService, ILocalizer localizer)
        {
            _planningRoomService = planningRoomService;
            _localizer = localizer;
        }


        [HttpGet]
        [EstablishRoomContext(Order = 1)]
        [RequiresRightForRoom("EditRoom", Order = 2)]
        public ViewResult Edit(string roomContext, string panelId)
        {
            var room = _planningRoomService.GetRoomConfiguration(roomContext);
            // Guid.Parse throws FormatException for a malformed panelId, so a bad id fails the
            // request before any view is built.
            var panel = _planningRoomService.GetPanel(roomContext, Guid.Parse(panelId));
            var panelType = _planningRoomService.GetPanelType(roomContext, panel.Type);

            // A panel with no perspective of its own falls back to the room's. That resolved
            // perspective also picks the project whose epic types are loaded below.
            var panelPerspective = panel.PanelConfig.Perspective ?? room.Perspective;

            // With no stored title, the title is a localized name built from the type: a type
            // named Backlog resolves the key PlanningRoom'Panel'Backlog. UseRoomPerspective is
            // sent as lowercase text, so true becomes "true".
            ViewData[ "configuration" ] = new PlanningRoomPanelConfiguration {
                                                                                 Title =
                                                                                     panel.PanelConfig.Title ??
                                                                                     _localizer.Resolve(
                                                                                         "PlanningRoom'Panel'" +
                                                                                         panelType.Name),
                                                                                 Perspective = panelPerspective,
                                                                                 PanelId = panelId,
                                                                                 RoomId = roomContext,
                                                                                 Type = panel.Type,
                                                                                 Url = panel.PanelConfig.Url,
                                                                                 isSingleLevel = panel.PanelConfig.isSingleLevel,
                                                                                 EpicType =
                                                                                     panel.PanelConfig.FilterBag.GetValueOrDefault<
                                                                                         string>(
                                                                                         "EpicType"),
                                                                                 UseRoomPerspective =
                                                                                     panel.PanelConfig.UseRoomPerspective
                                                                                         .ToString().ToLowerInvariant(),
                                                                                 EpicTypes = _planningRoomService.LoadEpicTypes(panelPerspective.Project)
                                                                             };

            return View();
        }

        [HttpPost]
        [EstablishRoomContext(Order = 1)]
        [RequiresRightForRoom("EditRoom", Order = 2)]
        public JsonResult Update(string panelId, string roomContext, string epicType, bool useRoomDefaults,
                                  string title, string url, Perspective perspective, bool isSingleLevel)
        {
            // new Guid(string) throws for a malformed id, just as Guid.Parse does in Edit. The
            // flags and the perspective are passed through unchanged.
            _planningRoomService.Update(roomContext, new Guid(panelId), title, url, epicType, useRoomDefaults,
                                               perspective, isSingleLevel);

            return Json(panelId);
        }
    }
}
