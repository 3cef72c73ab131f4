/*
 * Exposes a planning room's panels over Web API by passing each call, with the caller's room
 * context, to IPlanningRoomPanelApiService. The class attributes require an authenticated caller,
 * set up the room context and demand the EditRoom right before any action runs, so even the read
 * actions need that right.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Api;

namespace ElviRa.Web.WebApi
{
    [AuthorizeApi]
    [EstablishRoomContextApi]
    [RequiresRightApi("EditRoom")]
    [RoutePrefix("api/planningroom")]
    public class PlanningRoomPanelApiController : ApiController
    {
        /// <summary>
        /// Supplied through constructor injection; the controller keeps no state of its own beyond
        /// this service.
        /// </summary>
        private readonly IPlanningRoomPanelApiService _planningRoomPanelApiService;

        public PlanningRoomPanelApiController(IPlanningRoomPanelApiService planningRoomPanelApiService)
        {
            _planningRoomPanelApiService = planningRoomPanelApiService;
        }

        /// <summary>
        /// Bound to GET by the Get prefix of the action name; roomContext comes from the query
        /// string.
        /// </summary>
        [Route("panels")]
        public HttpResponseMessage GetAvailablePanels(string roomContext)
        {
            var panels = _planningRoomPanelApiService.GetAvailablePanels(roomContext);
            return Request.CreateResponse(HttpStatusCode.OK, panels);
        }

        [Route("installedpanels")]
        public HttpResponseMessage GetInstalledPanels(string roomContext)
        {
            var panels = _planningRoomPanelApiService.GetInstalledPanels(roomContext);
            return Request.CreateResponse(HttpStatusCode.OK, panels);
        }

        [HttpPost]
        [Route("installpanel")]
        public HttpResponseMessage Add(string roomContext, string type, [FromBody]PanelConfigUpdateModel panelConfig)
        {
            // The new panel's type comes from the query string and its configuration from the JSON
            // body; the service's result is returned with 201 Created.
            var panel = _planningRoomPanelApiService.Install(roomContext, type, panelConfig);

            return Request.CreateResponse(HttpStatusCode.Created, panel);
        }

        [HttpPost]
        [Route("removepanel")]
        public HttpResponseMessage Remove(string roomContext, Guid panelId)
        {
            _planningRoomPanelApiService.Uninstall(roomContext, panelId);

            // The 204 status alone confirms removal; no body is sent.
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        [HttpPost]
        [Route("updatepanel")]
        public HttpResponseMessage Update(string roomContext, Guid panelId, [FromBody]PanelConfigUpdateModel panelConfig)
        {
            var panel = _planningRoomPanelApiService.Update(roomContext, panelId, panelConfig);

            // Update also answers 201 Created, returning the panel the service produced.
            return Request.CreateResponse(HttpStatusCode.Created, panel);
            
        }
    }
}
