/*
 * Exposes HTTP endpoints over IRooms2ConfigService for room layout configs, per-user room and
 * global customizations, and widget customizations. Each action makes one service call and returns
 * its result as a 200 response. Creating, updating and deleting a room layout needs the
 * ManageTeams privilege. The per-user and widget actions need only AuthorizeApi and take the
 * member id from Security.Ticket. Every action catches its own exceptions: the widget actions map
 * ArgumentException to 400, and all other errors go through errorResponse.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Web.Rooms2Config;

namespace ElviRa.Web.Controllers
{
    using Config = ElviRa.Web.Rooms2Config.Config;

    /// <summary>
    /// Web API controller for room layouts; most failures come back as 500 with the exception
    /// message as plain text.
    /// </summary>
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized)]
    public class Rooms2ConfigController : ApiController
    {
        /// <summary>
        /// The only dependency; the controller keeps no other state, so every action is a single
        /// pass-through to this service.
        /// </summary>
        private readonly IRooms2ConfigService _rooms2Config;

        public Rooms2ConfigController(IRooms2ConfigService rooms2Config)
        {
            _rooms2Config = rooms2Config;
        }

        [HttpPost]
        [AuthorizeApi(RequiredPrivilege = "ManageTeams")]
        [Route("api/rooms2config", Name = "CreateConfig")]
        public HttpResponseMessage Create([FromBody] CreateMessage body)
        {
            try
            {
                // A missing body leaves body null, so the NullReferenceException is caught below
                // and returned as a 500.
                var config = body.config;
                // An omitted roomOid is not checked here and goes to the service as null.
                var roomOid = body.roomOid;
                // The third argument is passed as false here.
                var roomInfo = _rooms2Config.Create(roomOid, config, false);
                // The roomInfo returned by the service is serialized through Web API content
                // negotiation as the response body.
                return Request.CreateResponse(HttpStatusCode.OK, roomInfo);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        /// <summary>
        /// Body shape for Create: a JSON object whose roomOid and config members are bound by the
        /// Web API body formatter.
        /// </summary>
        public class CreateMessage
        {
            public string roomOid { get; set; }
            public Config config { get; set; }
        }

        /// <summary>
        /// Content is replaced with plain text after the response is created, so the client sees
        /// only the message, never a JSON wrapper.
        /// </summary>
        private HttpResponseMessage errorResponse(string message)
        {
            // The status code set here is kept; the next line replaces only the body.
            var response = Request.CreateResponse(HttpStatusCode.InternalServerError, Json(message));
            response.Content = new StringContent(message);
            return response;
        }

        [HttpPost]
        [AuthorizeApi(RequiredPrivilege = "ManageTeams")]
        [Route("api/rooms2config/{roomId}", Name = "UpdateConfig")]
        public HttpResponseMessage Update(string roomId, [FromBody] Config configObject)
        {
            try
            {
                // The service takes the config first and the room id second, the reverse of the
                // route's order.
                var room = _rooms2Config.Update(configObject, roomId);
                return Request.CreateResponse(HttpStatusCode.OK, room);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        [HttpDelete]
        [AuthorizeApi(RequiredPrivilege = "ManageTeams")]
        [Route("api/rooms2config/{roomId}", Name = "DeleteConfig")]
        public HttpResponseMessage Delete(string roomId)
        {
            try
            {
                // Delete returns no value, so success is a 200 with an empty body.
                _rooms2Config.Delete(roomId);
                return Request.CreateResponse(HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        /// <summary>
        /// Per user actions need only login, not ManageTeams, and use the caller's own member id so
        /// users can change only their own settings.
        /// </summary>
        [HttpPost]
        [Route("api/rooms2config/{roomId}/user-customization", Name = "UpdateRoomUserCustomization")]
        [AuthorizeApi]
        public HttpResponseMessage UpdateRoomUserCustomization(string roomId, [FromBody] Config customization)
        {
            try
            {
                // The member id comes from the security ticket, never from the request, so one
                // user cannot target another.
                int userId = Security.Ticket.MemberID;
                // The merged Config returned by the service is sent back as the body, so the
                // client can refresh from the result.
                Config room = _rooms2Config.UpdateUserConfig(customization, roomId, userId);
                return Request.CreateResponse(HttpStatusCode.OK, room);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        [HttpDelete]
        [Route("api/rooms2config/{roomId}/user-customization", Name = "DeleteRoomUserCustomization")]
        [AuthorizeApi]
        public HttpResponseMessage DeleteRoomUserCustomization(string roomId)
        {
            try
            {
                // As for the update, the member id comes from the ticket, so a user can remove
                // only their own customization of this room.
                int userId = Security.Ticket.MemberID;
                _rooms2Config.DeleteUserConfig(roomId, userId);
                return Request.CreateResponse(HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        /// <summary>
        /// Global customization applies across rooms, so no roomId is taken.
        /// </summary>
        [HttpPost]
        [Route("api/rooms2config/global/user-customization", Name = "UpdateGlobalUserCustomization")]
        [AuthorizeApi]
        public HttpResponseMessage UpdateGlobalUserCustomization([FromBody] Config customization)
        {
            try
            {
                int userId = Security.Ticket.MemberID;
                // Called with no room id, so the global customization is keyed by the caller
                // alone.
                Config room = _rooms2Config.UpdateGlobalUserConfig(customization, userId);
                return Request.CreateResponse(HttpStatusCode.OK, room);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        [HttpDelete]
        [Route("api/rooms2config/global/user-customization", Name = "DeleteGlobalUserCustomization")]
        [AuthorizeApi]
        public HttpResponseMessage DeleteGlobalUserCustomization()
        {
            try
            {
                int userId = Security.Ticket.MemberID;
                // Removes only the caller's global customization; room-level customizations are
                // left to the room-scoped endpoints.
                _rooms2Config.DeleteGlobalUserConfig(userId);
                return Request.CreateResponse(HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        [HttpGet]
        [Route("api/rooms2config/widget-customization", Name = "GetWidgetCustomizations")]
        [AuthorizeApi]
        public HttpResponseMessage GetWidgetCustomizations([FromUri] string widgetType)
        {
            try
            {
                int userId = Security.Ticket.MemberID;
                // widgetType comes from the query string and may be null when omitted; it goes to
                // the service unchanged.
                var customizations = _rooms2Config.RetrieveWidgetCustomizations(widgetType, userId);
                return Request.CreateResponse(HttpStatusCode.OK, customizations);
            }
            catch (ArgumentException exception)
            {
                // An ArgumentException from the service counts as a client error and returns 400
                // with its message as the body. This catch must come before the general one, which
                // would otherwise handle it.
                return Request.CreateResponse(HttpStatusCode.BadRequest, exception.Message);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }

        [HttpPost]
        [Route("api/rooms2config/widget-customization/{customizationId}", Name = "UpsertWidgetCustomization")]
        [AuthorizeApi]
        public HttpResponseMessage UpsertWidgetCustomization(string customizationId,
            [FromBody] WidgetCustomization customization)
        {
            try
            {
                int userId = Security.Ticket.MemberID;
                // customizationId from the route and the body object are both passed with the
                // caller's id, so the service can tie the record to its owner.
                var widgetCustomization = _rooms2Config.UpsertWidgetCustomization(customizationId, customization, userId);
                return Request.CreateResponse(HttpStatusCode.OK, widgetCustomization);
            }
            catch (ArgumentException exception)
            {
                // Same 400 mapping as in GetWidgetCustomizations, for argument errors raised by
                // the upsert.
                return Request.CreateResponse(HttpStatusCode.BadRequest, exception.Message);
            }
            catch (Exception e)
            {
                return errorResponse(e.Message);
            }
        }
    }
}
