/*
 * Writes a result's Data to the HTTP response as JSON using a chosen serializer style, MvcStyle by
 * default. The serializer can be assigned from outside; otherwise it is fetched from the service
 * locator the first time it is needed.
 */
using System;
using System.Web.Mvc;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web
{
    public class JsonNetResult : JsonResult
    {
        private readonly JsonSerializerStyle _style;
        private IJsonSerializer _json;

        public JsonNetResult(object data)
            : this(data, JsonSerializerStyle.MvcStyle)
        { }

        public JsonNetResult(object data, JsonSerializerStyle style)
        {
	        _style = style;
            Data = data;
        }

        public IJsonSerializer JsonSerializer
        {
            private get
            {
                // Resolved lazily and cached in _json, so a serializer assigned before execution
                // replaces the located one.
                return _json ?? (_json = ServiceLocator.Locator.Resolve<IJsonSerializer>());
            }
            set
            {
                _json = value;
            }
        }

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            var response = context.HttpContext.Response;

            // Falls back to application/json when no content type was set.
            response.ContentType = !string.IsNullOrEmpty(ContentType) ? ContentType : "application/json";

            if (ContentEncoding != null)
            {
                response.ContentEncoding = ContentEncoding;
            }

            // Headers are still set when Data is null, but no body is written.
            if (Data == null)
            {
                return;
            }
            
            var writer = new JsonTextWriter(response.Output);
            JsonSerializer.GetSerializerFor(_style).Serialize(writer, Data);
        }
    }
}
