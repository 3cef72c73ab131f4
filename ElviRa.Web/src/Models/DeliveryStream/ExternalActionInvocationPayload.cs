/*
 * Builds the JSON body for an external action invocation. The constructor parses the action's
 * stored Payload text and adds a CustomPayload object to it. CustomPayload holds the action's ID,
 * its HTML-stripped name and description, HAL links to the asset, action and member, the trigger
 * date, the member, and the serialized asset. If the stored text does not yield a JSON object, it
 * is kept as a raw string under BadFormatPayload. UpdateCustomPayloadLinks later rebuilds the
 * links with an ExternalActionInvocation entry, and ToString returns the final JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationPayload
    {
        private readonly ExternalActionInvocationModel _model;
        private readonly string _externalActionOidToken;
        private readonly string _triggeringAssetOidToken;
        /// <summary>
        /// Set only in the constructor; later changed in place by UpdateCustomPayloadLinks.
        /// </summary>
        private JObject payloadObject;

        private const string CUSTOM_PAYLOAD = "CustomPayload";
        private const string LINKS = "_links";
        private const string BADFORMAT_PAYLOAD = "BadFormatPayload";
        private const string ASSET = "Asset";
        private const string TRIGGERED_BY_MEMBER = "TriggeredByMember";
		private const string TRIGGERED_DATE = "TriggeredDate";


		public ExternalActionInvocationPayload(ExternalActionInvocationModel model, string externalActionOidToken, string triggeringAssetOidToken, DateTime triggeredDate)
        {
            _model = model;
            _externalActionOidToken = externalActionOidToken;
            _triggeringAssetOidToken = triggeringAssetOidToken;

            // ExternalActionInvocationResponse serializes _links as an empty object, and the next
            // line replaces it with the real links.
            var customPayloadJson = CreateExternalActionInvocationResponse(model);
            customPayloadJson[LINKS] = JObject.FromObject(CreateHalAssetLinks());
            customPayloadJson[TRIGGERED_DATE] = triggeredDate;
            customPayloadJson[TRIGGERED_BY_MEMBER] = JObject.FromObject(model.TriggeredByMember);
			customPayloadJson[ASSET] = CreateAssetJTokens(model);

            // Any exception lands in the catch. This covers a null payload, invalid JSON, or JSON
            // that is not an object, such as an array or a number, which JObject.FromObject
            // rejects.
            try
            {
                payloadObject = JObject.FromObject(JsonConvert.DeserializeObject(model.ExternalAction.Payload));
                // Writing CustomPayload replaces any key of that name already in the stored
                // payload.
                payloadObject[CUSTOM_PAYLOAD] = customPayloadJson;
            }
            catch (Exception) 
            {
                payloadObject = new JObject();
                payloadObject[BADFORMAT_PAYLOAD] = model.ExternalAction.Payload;
                // The custom payload is still attached on this path, so receivers always find
                // CustomPayload whether or not the stored text parsed.
                payloadObject[CUSTOM_PAYLOAD] = customPayloadJson;
            }
        }

        public void UpdateCustomPayloadLinks(string externalActionInvocationOidToken)
        {
            // Replaces the whole _links object under CustomPayload with the three base links plus
            // the invocation link. Repeated calls are fine because CreateHalAssetLinks returns a
            // new dictionary each time.
            payloadObject[CUSTOM_PAYLOAD][LINKS] = JObject.FromObject(AddAssetLinks(CreateHalAssetLinks(), externalActionInvocationOidToken));
        }

        public override string ToString()
        {
            return payloadObject.ToString();
        }

        private static JObject CreateExternalActionInvocationResponse(ExternalActionInvocationModel model)
        {
            return JObject.FromObject(new ExternalActionInvocationResponse
            {
                ID = model.ExternalAction.ID,
                Name = RichTextCleaner.StripHtml(model.ExternalAction.Name),
                Description = RichTextCleaner.StripHtml(model.ExternalAction.Description)
            });
        }

        private Dictionary<string, HalAssetLink> CreateHalAssetLinks()
        {
            var halAssetLinks = new Dictionary<string, HalAssetLink>
            {
                { ASSET, new HalAssetLink(_triggeringAssetOidToken) },
                { "ExternalAction", new HalAssetLink(_externalActionOidToken) },
                { TRIGGERED_BY_MEMBER, new HalAssetLink(_model.TriggeredByMember.ID) }
            };
            return halAssetLinks;
        }

        private static JToken CreateAssetJTokens(ExternalActionInvocationModel model)
        {
            // A separate serializer keeps the converter local to the asset. Any double? property
            // of the asset's runtime type is written as a float.
            var serializer = JsonSerializer.CreateDefault();
            serializer.Converters.Add(new DoubleToSingleJsonConverter());

            var rvalue = JObject.FromObject(model.Asset, serializer);
            var tokenizedAsset = JToken.FromObject(rvalue);
            ReplaceOidNullWithRealNull(tokenizedAsset);

            return tokenizedAsset;
        }

        /// <summary>
        /// Checks only the top-level properties. A string exactly equal to "NULL" becomes JSON
        /// null, so {"Super":"NULL"} becomes {"Super":null}; nested values and other strings are
        /// left as they are.
        /// </summary>
        private static void ReplaceOidNullWithRealNull(JToken assetTokens)
        {
            foreach (var token in assetTokens)
            {
                if (token.Type == JTokenType.Property)
                {
                    var property = (JProperty)token;
                    if (property.Value.Type == JTokenType.String)
                    {
                        var value = property.Value.ToString();
                        if (value == "NULL")
                        {
                            property.Value = null;
                        }
                    }
                }
            }
        }

        private static Dictionary<string, HalAssetLink> AddAssetLinks(Dictionary<string, HalAssetLink> links, string externalActionInvocationOidToken)
        {
            // Add throws on a duplicate key, which cannot happen here because each call receives a
            // new dictionary from CreateHalAssetLinks.
            links.Add("ExternalActionInvocation", new HalAssetLink(externalActionInvocationOidToken));
            return links;
        }
    }
}
