/*
 * Web API command that merges tags. Post logs the tag service in with the caller's ticket, passes
 * the source, target and field from the body to Merge, and returns 200 with no content.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Tags;

namespace ElviRa.Web.Controllers
{
    public class TagApiMergeController : ApiController
    {
        private readonly ITagApiService _tagApiService;
        private readonly ISecurity _security;

        public TagApiMergeController(ITagApiService tagApiService, ISecurity security)
        {
            _tagApiService = tagApiService;
            _security = security;
        }

        [Route("api/tags/command/merge")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Post([FromBody]MergeBody mergeData)
        {
            _tagApiService.LogIn(_security.Ticket);
            // No checks are made on the body here; the values go to the service exactly as posted.
            _tagApiService.Merge(mergeData.MergeFrom, mergeData.MergeTo, mergeData.Field);
            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
