/*
 * Streams a blob attribute of an asset to Web API callers. The asset is addressed by asset type
 * token and id, with an optional moment. Both public routes build an Oid and share one private
 * method, which checks that the attribute is a Blob and retrieves only that attribute. The
 * response carries an ETag from the blob's cache key and a private one-year Cache-Control. A
 * matching If-None-Match gets a 304 with no body; otherwise the blob is streamed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Meta;
using ElviRa.Data;

namespace ElviRa.Web.Controllers
{
    public class WebhookBlobController : ApiController
    {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _dataRetriever;

        public WebhookBlobController(IMetaModel meta, IDataRetriever dataRetriever)
        {
            _meta = meta;
            _dataRetriever = dataRetriever;
        }

        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        [Route("api/webhook/blob/{assetTypeToken}/{id}/{moment}/{attributeName}", Name = "GetWebhookBlobMomented")]
        [HttpGet]
        public HttpResponseMessage GetWebhookBlob(string assetTypeToken, int id, int moment, string attributeName)
        {
            // The momented route passes the moment into the Oid; the other route builds the Oid
            // from type and id alone. Both then share the same lookup.
            return GetWebhookBlob(new Oid(_meta.GetAssetType(assetTypeToken), id, moment), attributeName);
        }

        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        [Route("api/webhook/blob/{assetTypeToken}/{id}/{attributeName}", Name = "GetWebhookBlobNow")]
        [HttpGet]
        public HttpResponseMessage GetWebhookBlob(string assetTypeToken, int id, string attributeName)
        {
            return GetWebhookBlob(new Oid(_meta.GetAssetType(assetTypeToken), id), attributeName);
        }

        private HttpResponseMessage GetWebhookBlob(Oid oid, string attributeName)
        {
            var attributeDefinition = oid.AssetType.GetAttributeDefinition(attributeName);

            // Non-blob attributes are rejected before any data is retrieved, so the cast to Blob
            // below only sees Blob values.
            if (attributeDefinition.AttributeType != AttributeType.Blob)
            {
                throw new ArgumentException("Attribute is not of type Blob", "attributeName");
            }

            var query = new Query2(oid);
            query.Select(attributeDefinition);

            var asset = _dataRetriever.Retrieve(query).GetOnlyAsset();
            var blob = (Blob)asset.GetAttributeValue(attributeDefinition);
            // ETag values are quoted strings in HTTP, so the quotes are added here. A cache key
            // abc becomes "abc" with the quotes, and the If-None-Match check compares against that
            // same quoted form.
            var tag = "\"" + blob.CacheKey + "\"";

            var entityTag = new EntityTagHeaderValue(tag);
            var cacheControl = new CacheControlHeaderValue { Private = true, MaxAge = TimeSpan.FromDays(365) };

            // A 304 still carries the ETag and Cache-Control headers, so the client can keep
            // revalidating against the same tag.
            if (Request.Headers.IfNoneMatch.Any(etag => etag.Tag == tag))
            {
                return new HttpResponseMessage(HttpStatusCode.NotModified) { Headers = { ETag = entityTag, CacheControl = cacheControl } };
            }

            // PushStreamContent calls the lambda when the body is sent; disposing the stream after
            // ReadTo ends the response body.
            return new HttpResponseMessage(HttpStatusCode.OK) { Headers = { ETag = entityTag, CacheControl = cacheControl }, Content = new PushStreamContent((stream, content, ctx) => { using (stream) blob.ReadTo(stream); }) };
        }
    }
}
