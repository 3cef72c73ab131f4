/*
 * Read-only Web API endpoints for tags, one searching by term and one listing all tags, each
 * optionally limited to a field. Both log the tag service in with the caller's ticket, serialize
 * the results into the response body and return 200. The two Get overloads are told apart by their
 * routes.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class TagApiSearchController : ApiController
    {
        private readonly ITagApiService _tagApiService;
        private readonly IJsonSerializer _serializer;
        private readonly ISecurity _security;

        public TagApiSearchController(ITagApiService tagApiService, IJsonSerializer serializer, ISecurity security)
        {
            _tagApiService = tagApiService;
            _serializer = serializer;
            _security = security;
        }

        [Route("api/tags/command/search")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Get(string term, string field = null)
        {
            _tagApiService.LogIn(_security.Ticket);
            // Results are serialized with WebApiStyle, while the list of all tags uses
            // FullCaseWebApiStyle, so property casing can differ between the two responses.
            var results = _tagApiService.SearchForTagsContaining(term, field);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(_serializer.Serialize(results, JsonSerializerStyle.WebApiStyle))
            };
        }

        [Route("api/tags/all")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Get(string field = null)
        {
            _tagApiService.LogIn(_security.Ticket);
            var results = _tagApiService.GetAllTags(field);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(_serializer.Serialize(results, JsonSerializerStyle.FullCaseWebApiStyle))
            };
        }
    }
}
