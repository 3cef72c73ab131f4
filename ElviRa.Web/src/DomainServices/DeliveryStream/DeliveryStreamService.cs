/*
 * Records calls to external actions as ExternalActionInvocation assets and reads them back. A new
 * invocation is saved with a JSON request envelope as its Sent stream and the tokens of the
 * triggering asset and the external action. The token it returns is used later to attach the
 * response (StatusCode, Received) or to rewrite Sent. Each write turns a string into a UTF-8
 * memory stream that stays open only until Save has run. GetTriggeredModel gathers the action, the
 * triggering asset and the current member, and GetExternalInvocationsForAsset lists saved
 * invocations ten at a time.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Models.DeliveryStream;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.DeliveryStream
{
    public class DeliveryStreamService : IDeliveryStreamService
    {
        private readonly IDatabase _database;
        private readonly IContextManager _contextManager;
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IMappingBuilder _mappingBuilder;
        private readonly Web.Gadgets.Processors.IFactory<Oid, Asset> _standardAssetFactory;

        public DeliveryStreamService(IDatabase database, IContextManager contextManager, IServices services, IMetaModel meta, IMappingBuilder mappingBuilder, Web.Gadgets.Processors.IFactory<Oid, Asset> standardAssetFactory)
        {
            _database = database;
            _contextManager = contextManager;
            _services = services;
            _meta = meta;
            _mappingBuilder = mappingBuilder;
            _standardAssetFactory = standardAssetFactory;
        }
        public ExternalActionInvocationModel GetTriggeredModel(string externalActionOidToken, string triggeringAssetOidToken)
        {
            // Throws ArgumentOutOfRangeException before the other lookups if the token's type
            // prefix is not one that GetAssetModel handles.
            var asset = GetAssetModel(triggeringAssetOidToken);
            var externalAction = _database.FindById<ExternalAction>(externalActionOidToken);
            // The current member's context token is used as the TriggeredByMember id, so the model
            // names whoever makes this request.
            var triggeredByAsset = _contextManager.MemberContext.Token;
            var triggeredByMember = _database.FindById<TriggeredByMember>(triggeredByAsset);

            return new ExternalActionInvocationModel
            {
                TriggeredByMember = triggeredByMember,
                ExternalAction = externalAction,
                Asset = asset
            };
        }

        public string SaveNewExternalActionInvocation(string externalActionOidToken, string triggeringAssetOidToken, Url endpointUrl,
            string externalActionInvocationPayload)
        {
            var externalActionInvocation = _meta.GetAssetType("ExternalActionInvocation");
            var externalActionInvocationAsset = new StandardAsset(externalActionInvocation );

            var sentAttrDef = externalActionInvocation.GetAttributeDefinition("Sent");
            var invokedOnAttrDef = externalActionInvocation.GetAttributeDefinition("InvokedOn");
            var causedByAttrDef = externalActionInvocation.GetAttributeDefinition("CausedBy");

            // Setting the attributes and saving inside the using keeps the stream open until Save
            // has run; it is disposed afterwards.
            using (var stream = convertStringToDataStream(CreateRequestToSave(endpointUrl, externalActionInvocationPayload)))
            {
                externalActionInvocationAsset.SetAttributeValue(sentAttrDef, stream);
                // GetExternalInvocationsForAsset filters on these same two attributes, InvokedOn
                // and CausedBy, to find the invocation again.
                externalActionInvocationAsset.SetAttributeValue(invokedOnAttrDef, triggeringAssetOidToken);
                externalActionInvocationAsset.SetAttributeValue(causedByAttrDef, externalActionOidToken);

                var savedAsset = _services.Save(externalActionInvocationAsset);
                // The update methods take this Momentless token and rebuild the asset through
                // Oid.FromToken and the factory.
                return savedAsset.Momentless.Token;
            }
        }

        public void UpdateExternalActionInvocationWithResponse(string oidToken, IExternalActionInvocationResult result)
        {
            // The token from SaveNewExternalActionInvocation is parsed against the meta model, and
            // the response is written onto that existing asset.
            var assetToSave = _standardAssetFactory.CreateFor(Oid.FromToken(oidToken, _meta));
            UpdateExternalActionInvocationWithResponse(assetToSave, result);
        }

        private void UpdateExternalActionInvocationWithResponse(Asset assetToSave, IExternalActionInvocationResult result)
        {
            var externalActionInvocation = _meta.GetAssetType("ExternalActionInvocation");
            var receivedAttrDef = externalActionInvocation.GetAttributeDefinition("Received");
            var statusAttrDef = externalActionInvocation.GetAttributeDefinition("StatusCode");

            // Encoding.UTF8.GetBytes throws ArgumentNullException if result.Response is null, so a
            // result needs a response string, even an empty one.
            using (var stream = convertStringToDataStream(result.Response))
            {
                // Only StatusCode and Received are set here; Sent, InvokedOn and CausedBy are not
                // set by this step.
                assetToSave.SetAttributeValue(statusAttrDef, result.StatusCode);
                assetToSave.SetAttributeValue(receivedAttrDef, stream);
                _services.Save(assetToSave);
            }
        }

        public void UpdateExternalActionInvocationWithLinksUpdated(string externalActionInvocationToken, Url endpointUrl,
            string externalActionInvocationPayload)
        {
            // Only the Sent envelope is replaced, built in the same JSON shape as at creation.
            var assetToSave = _standardAssetFactory.CreateFor(Oid.FromToken(externalActionInvocationToken, _meta));

            var externalActionInvocationType = _meta.GetAssetType("ExternalActionInvocation");
            var sentAttribDef = externalActionInvocationType.GetAttributeDefinition("Sent");

            using (var stream = convertStringToDataStream(CreateRequestToSave(endpointUrl, externalActionInvocationPayload)))
            {
                assetToSave.SetAttributeValue(sentAttribDef, stream);
                _services.Save(assetToSave);
            }
        }

        public IList<ExternalActionInvocation> GetExternalInvocationsForAsset(string externalActionOidToken, string triggeringAssetOidToken, int page = 0)
        {
            // Selects one action's invocations on one asset, newest CreateDate first. Page 0
            // passes 0 and 10 to Paging and page 2 passes 20 and 10, so a page holds at most ten
            // rows.
            var result = _mappingBuilder.For<ExternalActionInvocation>()
                .Where("CausedBy", externalActionOidToken)
                .Where("InvokedOn", triggeringAssetOidToken)
                .OrderBy("CreateDate", Order.Descending)
                .Paging(page * 10, 10)
                .ConsiderDeleted()
                .Retrieve();

            return result;
        }

        private static string CreateRequestToSave(Url endpointUrl, string externalActionInvocationPayload)
        {
            // The payload goes into data as a JSON string and is not parsed, so its quotes are
            // escaped. For example, {"a":1} is stored as "data": "{\"a\":1}". The timestamp is
            // always an empty object.
            var body = new
            {
                timestamp = new { },
                endpointUrl = endpointUrl,
                data = externalActionInvocationPayload
            };
            // Calling JToken.ToString() with no arguments produces indented JSON, so the stored
            // Sent text spans several lines.
            return JObject.FromObject(body).ToString();
        }

        private BaseExternalActionAssetDTO GetAssetModel(string oidToken)
        {
            // The type is the text before the first colon, so "Story:1042" selects
            // FindById<Story>. A token with no colon uses the whole token as the type and falls to
            // the default unless it equals a supported name.
            var assetType = oidToken.Split(':')[0];
            switch (assetType)
            {
                case "Defect":
                    return _database.FindById<Defect>(oidToken);
                case "Epic":
                    return _database.FindById<Epic>(oidToken);
                case "Scope":
                    return _database.FindById<Scope>(oidToken);
                case "Story":
                    return _database.FindById<Story>(oidToken);
                case "TestSet":
                    return _database.FindById<TestSet>(oidToken);
                default:
                    throw new ArgumentOutOfRangeException("Unsupported AssetType");
            }
        }

        /// <summary>
        /// The MemoryStream starts at position 0 over the UTF-8 bytes; the caller owns it and
        /// disposes it.
        /// </summary>
        private static Stream convertStringToDataStream(string data)
        {
            var byteArray = Encoding.UTF8.GetBytes(data);
            return new MemoryStream(byteArray);
        }
    }
}
