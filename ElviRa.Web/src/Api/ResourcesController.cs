/*
 * Serves a file embedded in a module assembly over HTTP. For moduleName "Foo" and Name "logo.png",
 * it loads the assembly "ElviRa.Module.Foo" and streams the resource "ElviRa.Module.Foo.logo.png".
 * The content type comes from the file extension through MimeMapping.
 */
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;
using ElviRa.Infrastructure;

namespace ElviRa.Web.Api
{
    [RoutePrefix("api/Resources")]
    public class ResourcesController : ApiController, IDontRequireAuthorization
    {
        [Route("{moduleName}")]
        public IHttpActionResult Get([FromUri]string moduleName, [FromUri]ResourceInfo resourceInfo)
        {
            var embeddedResourcePrefix = "ElviRa.Module." + moduleName;
            var moduleAssembly = Assembly.ReflectionOnlyLoad(embeddedResourcePrefix);
            var stream = moduleAssembly.GetManifestResourceStream(embeddedResourcePrefix + "." + resourceInfo.Name);
            var response = new HttpResponseMessage(HttpStatusCode.OK) {Content = new StreamContent(stream)};
            response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(System.Web.MimeMapping.GetMimeMapping(resourceInfo.Name));
            return ResponseMessage(response);
        }

        /// <summary>
        /// Bound from the query string; Name is appended to the module prefix to form the resource
        /// name.
        /// </summary>
        public class ResourceInfo
        {
            public string Name { get; set; }
        }
    }
}
