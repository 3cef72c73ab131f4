/*
 * Serves the full usage text of the ProjectRoles API at api/ProjectRoles as UTF-8 plain text; the
 * class also implements IDontRequireAuthorization.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using ElviRa.Infrastructure;

namespace ElviRa.Module.ProjectRoles.Controllers
{
    [RoutePrefix("api/ProjectRoles")]
    public class ProjectRolezController : ApiController, IDontRequireAuthorization
    {
        private readonly IRamlTextHelper _ramlTextHelper;

        public ProjectRolezController(IRamlTextHelper ramlTextHelper)
        {
            _ramlTextHelper = ramlTextHelper;
        }

        [Route("")]
        public IHttpActionResult Get()
        {
            var httpResponseMessage = new HttpResponseMessage(HttpStatusCode.OK);
            // The text is the whole RAML contract with its includes inlined and baseUri set to
            // this site's root.
            httpResponseMessage.Content = new StringContent(_ramlTextHelper.GetUsageTextAll(Url), Encoding.UTF8, "text/plain");
            return ResponseMessage(httpResponseMessage);
        }
    }
}
