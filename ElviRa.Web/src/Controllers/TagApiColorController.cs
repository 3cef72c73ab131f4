/*
 * Web API endpoints for tag colors. Each action first logs the tag service in with the current
 * security ticket, then works on the tags. GetTagsColors returns JSON with the colors for the
 * requested tags and the service's default tag color. UpsertTagColor inserts or updates one tag's
 * color.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Tags;

namespace ElviRa.Web.Controllers
{
    public class TagApiColorController : ApiController
    {
        private readonly ITagApiService _tagApiService;
        private readonly ISecurity _security;
        private readonly IJsonSerializer _serializer;

        public TagApiColorController(
            ITagApiService tagApiService,
            ISecurity security,
            IJsonSerializer serializer)
        {
            _tagApiService = tagApiService;
            _security = security;
            _serializer = serializer;
        }

        [HttpPost]
        [Route("api/tags/color/getByTags", Name = "GetColorByTags")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage GetTagsColors(string[] tags)
        {
            // Login happens before any tag work, so the service acts under the caller's ticket.
            _tagApiService.LogIn(_security.Ticket);
            var tagColors = _tagApiService.GetTagColors(tags);
            var resultObject = new { tags = tagColors, defaultTagColor = TagApiService.DefaultTagColor };
            
            // StringContent defaults to a text/plain content type, so the JSON media type is set
            // explicitly.
            var content = new StringContent(_serializer.Serialize(resultObject, JsonSerializerStyle.FullCaseWebApiStyle));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = content
            };
        }

        [HttpPost]
        [Route("api/tags/color/upsert", Name = "UpsertTagColor")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage UpsertTagColor(TagColorBody tagColor)
        {
            _tagApiService.LogIn(_security.Ticket);
            // Validation runs after login. Example: tag "ui" with a blank colorName, or with a
            // name the palette does not contain, returns 400 and UpsertColor is never called.
            if (string.IsNullOrWhiteSpace(tagColor.tag) 
                || string.IsNullOrWhiteSpace(tagColor.colorName) 
                || !TagColorPalette.HasColorName(tagColor.colorName))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            _tagApiService.UpsertColor(tagColor.tag, tagColor.colorName);
            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
