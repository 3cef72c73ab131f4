/*
 * Web API command that removes a tag. Post logs the tag service in with the caller's ticket,
 * passes the removeFrom and field values from the body to Remove, and returns 200 with no content.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Tags;

namespace ElviRa.Web.Controllers
{
    public class TagApiRemoveController : ApiController
    {
        private readonly ITagApiService _tagApiService;
        private readonly ISecurity _security;

        public TagApiRemoveController(ITagApiService tagApiService, ISecurity security)
        {
            _tagApiService = tagApiService;
            _security = security;
        }

        [Route("api/tags/command/remove")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Post([FromBody]RemoveBody removeData)
        {
            _tagApiService.LogIn(_security.Ticket);
            // The body values are passed to the service unchecked, so any validation happens
            // inside Remove.
            _tagApiService.Remove(removeData.removeFrom, removeData.field);
            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
