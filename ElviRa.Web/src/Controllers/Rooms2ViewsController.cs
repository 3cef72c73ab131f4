/*
 * Web API endpoints for the saved views of a target: list them, fetch one view's payload, create
 * one and update one, each delegating to the saved views service. Access is gated by the
 * class-level authorization attribute and by AuthorizeApi on every action.
 */
using System.Linq;
using System.Web.Http;
using ElviRa.Web.DomainServices.SavedViews;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized)]
    public class Rooms2ViewsController : ApiController
    {
        private ISavedViewsService _savedViewsService{ get; set; }

        public Rooms2ViewsController(ISavedViewsService savedViewsService)
        {
            _savedViewsService = savedViewsService;
        }

        [HttpGet]
        [Route("api/rooms2views/{target}", Name = "GetViews")]
        [AuthorizeApi]
        public IHttpActionResult Get(string target)
        {
            // Each saved view becomes a response whose Target echoes the route value rather than a
            // field from the service; ToList runs the query before Ok wraps it.
            return Ok(_savedViewsService.GetSavedViewAssets(target)
                .Select(v => new Rooms2SavedViewResponse()
                {
                    Name = v.Name,
                    Target = target,
                    Page = v.Page,
                    PayloadId = v.PayloadID,
                    ID = v.OidToken
                }).ToList()
            );
        }

        [HttpGet]
        [Route("api/rooms2views/view/{id}", Name = "GetViewPayload")]
        [AuthorizeApi]
        public IHttpActionResult Get(System.Guid id)
        {
            return Ok(_savedViewsService.GetSavedViewPayload(id));
        }

        [HttpPost]
        [Route("api/rooms2views", Name = "CreateView")]
        [AuthorizeApi]
        public IHttpActionResult Create([FromBody] Rooms2SavedViewRequest view)
        {
            return Ok(_savedViewsService.SaveRooms2View(view));
        }

        [HttpPut]
        [Route("api/rooms2views/view/{id}", Name = "UpdateView")]
        [AuthorizeApi]
        public void Update(string id, [FromBody] Rooms2UpdateViewRequest view)
        {
            _savedViewsService.UpdateRooms2View(id, view);
        }
    }
}
