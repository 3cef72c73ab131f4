/*
 * Accepts a bulk asset command as JSON or YAML in the request body, converts it to a YAML stream
 * and hands it to the asset repository. Each caught parsing failure becomes a 400 response whose
 * JSON body holds an Exceptions array with one message. With previewOnly set, the repository's
 * preview result is written out as raw JSON text; otherwise the bulk command result is serialized
 * through Ok.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using ElviRa.AssetRepository;
using ElviRa.Infrastructure;
using ElviRa.Web.Api.Bulk.Parsing;
using ElviRa.Web.Framework;
using YamlDotNet.Core;

namespace ElviRa.Web.Api.Bulk.Controllers {
    public class AssetApiController : ApiController {
        private readonly IAssetRepository _assetRepository;

        public AssetApiController(IAssetRepository assetRepository) {
            _assetRepository = assetRepository;
        }

        [Route("api/Asset")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public IHttpActionResult Post([FromUri]bool previewOnly = false) 
        {
            // The whole body is read synchronously before the content type is checked.
            var content = GetContentAsString(Request.Content);
            var contentType = GetContentType(Request.Content);

            // Only a missing header is rejected here. An unsupported media type is rejected by
            // CreateStream with InvalidDataException, which is caught below.
            if (contentType == null) {
                return BadRequestJson("A Content-Type header is required. Supported content types are application/json and text/yaml.");
            }

            YamlDotNet.RepresentationModel.YamlStream stream;
            try {
                stream = CreateYamlStreamFromContent.CreateStream(content, contentType);
            }
            catch (Newtonsoft.Json.JsonReaderException e) {
                return BadRequestJson($"The request body is not valid JSON. {e.Message}");
            }
            catch (YamlException y) {
                return BadRequestJson($"The request body is not valid YAML. {y.Message}");
            }
            catch (InvalidDataException i) {
                return BadRequestJson(i.Message);
            }
            catch (InvalidOperationException o) {
                // A JSON root that is neither an object nor an array raises
                // InvalidOperationException during translation, so its message goes straight to
                // the client.
                return BadRequestJson(o.Message);
            }

            if (previewOnly) 
                return JsonString(_assetRepository.ProcessBulkCommandForPreview(stream));
            return Ok(_assetRepository.ProcessBulkCommand(stream, ""));
        }

        private static string GetContentAsString(HttpContent content)
        {
            return content.ReadAsStringAsync().Result;
        }

        private static System.Net.Http.Headers.MediaTypeHeaderValue GetContentType(HttpContent content)
        {
            return content.Headers.ContentType;
        }
        private IHttpActionResult JsonString(object result)
        {
            var r = Request.CreateResponse(HttpStatusCode.OK);
            // The preview result is written verbatim with a JSON media type, so it must already be
            // serialized JSON text.
            r.Content = new StringContent(result as string, Encoding.UTF8, "application/json");
            return ResponseMessage(r);
        }

        /// <summary>
        /// Wraps a single message in a 400 response, for example {"Exceptions": ["A Content-Type
        /// header is required..."]}.
        /// </summary>
        private IHttpActionResult BadRequestJson(string message) {
            var jsonObject = new JObject {
                ["Exceptions"] = new JArray(message)
            };
            var msg = Request.CreateResponse(HttpStatusCode.BadRequest);
            msg.Content = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
            return ResponseMessage(msg);
        }
    }
}
