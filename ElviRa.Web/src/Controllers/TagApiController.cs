/*
 * Web API endpoint GET api/tags that looks up one tag by name, optionally within a field, for an
 * authorized caller. The tag service is logged in with the current security ticket before the
 * lookup. An InvalidTagResult gets a localized not-found message and a 404, and any other result
 * gets a 200. Both bodies use the WebApi JSON style.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Domain;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class TagApiController : ApiController
    {

        private readonly ITagApiService _tagApiService;
        private readonly IJsonSerializer _serializer;
        private readonly ISecurity _security;
        private readonly ILocalizer _localizer;

        public TagApiController(ITagApiService tagApiService, IJsonSerializer serializer, ISecurity security, ILocalizer localizer)
        {
            _tagApiService = tagApiService;
            _serializer = serializer;
            _security = security;
            _localizer = localizer;
        }

        [Route("api/tags")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Get(string tag, string field = null)
        {
            _tagApiService.LogIn(_security.Ticket);
            var result = _tagApiService.GetTagWithName(tag, field);
            if (result is InvalidTagResult invalidResult)
            {
                // The message is set on the result object itself, so the serialized 404 body
                // carries the localized text.
                invalidResult.message = _localizer.Resolve("TagApi'TagNotFound");
                return HttpResponseMessage(result, HttpStatusCode.NotFound);
            }
            return HttpResponseMessage(result, HttpStatusCode.OK);
        }

        /// <summary>
        /// Builds a response with the given status code and the serialized result as string
        /// content; both outcomes of Get go through here.
        /// </summary>
        private HttpResponseMessage HttpResponseMessage(TagResult tagResult, HttpStatusCode httpStatusCode)
        {
            return new HttpResponseMessage(httpStatusCode)
            {
                Content = new StringContent(_serializer.Serialize(tagResult, JsonSerializerStyle.WebApiStyle))
            };
        }
    }
}
