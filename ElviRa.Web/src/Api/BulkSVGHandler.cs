/*
 * Resolves SVG image keys and returns the results as JSON. The input is the URL-decoded query
 * string for GET and HEAD, or the URL-decoded body for POST. Lson.Default parses it into a single
 * key or a list of keys, and Resolve looks each key up through Global.Skin.ResolveSvgImage before
 * serializing the result with Json.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
    public class BulkSVGHandler : BaseHandler {

        public override string ContentType {
            get { return "application/json"; }
        }

        protected override void InternalProcessRequest() {
            var body = string.Empty;
            if ((Request.HttpMethod == "GET") || (Request.HttpMethod == "HEAD")) {
                body = Server.UrlDecode(RawQueryString);
            } else if (Request.HttpMethod == "POST") {
                body = StreamAsString(Request.InputStream);
            } else {
                InvalidMethodErrorResponse("GET,HEAD,POST");
            }
            Response.Output.Write(Resolve(body));
        }

        /// <summary>
        /// The body is read to the end and URL-decoded, so a POST carries the same form as the
        /// query string of a GET.
        /// </summary>
        string StreamAsString(Stream inputStream) {
            var body = new StreamReader(inputStream).ReadToEnd();
            return HttpUtility.UrlDecode(body);
        }

        /// <summary>
        /// A parsed null serializes as null, a single string as one resolved value, and a list as
        /// an object keyed by each key. Empty keys map to an empty string without a lookup, and
        /// null list items are skipped. Any other type, whether at top level or inside the list,
        /// throws ApplicationException. Example: ["a", "", null] gives {"a": resolved a, "": ""}. A
        /// repeated key writes the same entry again.
        /// </summary>
        private static string Resolve(string keys) {
            var payload = Lson.Default.Parse(keys);
            object responseItem;
            if (payload == null) {
                responseItem = null;
            } else if (payload is string) {
                var key = (string) payload;
                responseItem = key == string.Empty ? string.Empty : Global.Skin.ResolveSvgImage(key);
            } else if (payload is IList) {                
                // ListDictionary enumerates in insertion order, so its entries follow the order of
                // the request.
                IDictionary dict = new ListDictionary();
                IList keyList = (IList)payload;
                foreach (var itemObj in keyList) {
                    if (itemObj != null) {
                        if (!(itemObj is string)) {
                            throw new System.ApplicationException("Unsupported Type: " + itemObj.GetType().Name);
                        }
                        var key = (string)itemObj;
                        var value = key == string.Empty ? string.Empty : Global.Skin.ResolveSvgImage(key);
                        dict[key] = value;
                    }
                }
                responseItem = dict;
            } else {
                throw new System.ApplicationException("Unsupported Type: " + payload.GetType().Name);
            }
            return Json.Serialize(responseItem);
        }
    }
}
