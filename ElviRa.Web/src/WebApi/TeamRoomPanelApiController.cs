/*
 * Lists, installs and removes team room panels by delegating to ITeamRoomPanelApiService. The
 * class attributes require an authorized caller, an established room context and the EditRoom
 * right for every action.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.WebApi
{
	[RoutePrefix("api/teamroom")]
	[AuthorizeApi]
	[EstablishRoomContextApi]
	[RequiresRightApi("EditRoom")]
	public class TeamRoomPanelApiController : ApiController
	{
		readonly ITeamRoomPanelApiService _teamRoomApiService;

		public TeamRoomPanelApiController(ITeamRoomPanelApiService teamRoomApiService)
		{
			_teamRoomApiService = teamRoomApiService;
		}

		[Route("panels")]
		public HttpResponseMessage GetAvailablePanels()
		{
			return Request.CreateResponse(HttpStatusCode.OK, _teamRoomApiService.GetAvailablePanels());
		}

		[Route("installedpanels")]
		public HttpResponseMessage GetInstalledPanels(string roomContext)
		{
			return Request.CreateResponse(HttpStatusCode.OK, _teamRoomApiService.GetInstalledPanels(roomContext));
		}

		[Route("installpanel")]
		[HttpPost]
		public HttpResponseMessage Add(string roomContext, string type)
		{
			// Returns 201 with whatever Install returns as the body.
			return Request.CreateResponse(HttpStatusCode.Created, _teamRoomApiService.Install(roomContext, type));
		}

		[Route("removepanel")]
		[HttpPost]
		public HttpResponseMessage Remove(string roomContext, string type)
		{
			// Returns 204 with no body once Uninstall completes.
			_teamRoomApiService.Uninstall(roomContext, type);

			return Request.CreateResponse(HttpStatusCode.NoContent);
		}
	}
}
