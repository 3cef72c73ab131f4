/*
 * Stores and reads published payloads in the PublishedPayload table. Save creates a new Guid,
 * hands it to the caller's callback to save the associated asset, and then inserts a row whose
 * AuditID comes from the returned Oid's Moment. Update reuses an existing Guid and likewise
 * inserts a new row, so every revision stays as its own row under the same ID. Get and GetDetails
 * read by ID and an optional revision, which is matched against AuditID. Get upgrades roadmap
 * payloads through the transformer before returning them. Every batch runs while holding a lock on
 * the data store instance.
 */
using System.Data;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using DB = ElviRa.DB;

using System;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.Roadmapping;
using ElviRa.Web.Models.Timeline;
using System.Linq;


namespace ElviRa.Web.DomainServices.Timeline
{
    public class PublishedPayloadService : IPublishedPayloadService
    {
        private readonly IDataStore _dataStore;
        private readonly IJsonSerializer _serializer;
        private readonly UpgradeTransformer _payloadTransformer;
        private readonly ITimeProvider _time;
        public static string NoDescription;

        public PublishedPayloadService(IDataStore dataStore, IJsonSerializer serializer, UpgradeTransformer payloadTransformer, ITimeProvider time)
        {
            _dataStore = dataStore;
            _serializer = serializer;
            _payloadTransformer = payloadTransformer;
            _time = time;
        }

        /// <summary>
        /// The order of steps matters. The id must exist before the callback so the asset can refer
        /// to it, and the asset must be saved first because the row's AuditID comes from the asset
        /// Oid's Moment. If the insert then fails, this method does not undo the asset save.
        /// </summary>
        public PublicationId Save<TPayload>(TPayload payload, Func<Guid, Oid> saveAssociatedAsset, string payloadTypeName, string description)
        {
            var payloadId = BuildPayloadId();
            var associatedAssetOid = SaveAssociatedAsset(saveAssociatedAsset, payloadId);
            var insert = BuildInsertStatement(payload, payloadTypeName, description, payloadId, associatedAssetOid);
            var batch = BuildBatch(insert);
            ExecuteBatch(batch);

            return BuildPublicationId(associatedAssetOid, payloadId);
        }

        /// <summary>
        /// Adds another row under the existing payloadId instead of changing the old one; the new
        /// AuditID comes from the updated asset's Oid.
        /// </summary>
        public PublicationId Update<TPayload>(TPayload payload, Func<Oid> updateAssociatedAsset, string payloadTypeName, string description, Guid payloadId)
        {
            var associatedAssetOid = UpdateAssociatedAsset(updateAssociatedAsset);
            var insert = BuildInsertStatement(payload, payloadTypeName, description, payloadId, associatedAssetOid);
            var batch = BuildBatch(insert);
            ExecuteBatch(batch);

            return BuildPublicationId(associatedAssetOid, payloadId);
        }

        /// <summary>
        /// With no revision, every row for the ID can match. The rows are read in ascending AuditID
        /// order into the same two output parameters. A revision is parsed as an int, so a
        /// non-numeric string throws FormatException.
        /// </summary>
        public Payload Get(Guid id, string revision)
        {
            var batch = new Batch();
            var type = batch.OutputParameter("Type", DbType.String);
            var value = batch.OutputParameter("Value", DbType.String);
            
            var select = new SimpleSelectStatement();
            var from = select.From("PublishedPayload");
            select.Assign(type, from["Type"]);
            select.Assign(value, from["Value"]);
            from.OnFieldEqual("ID", id);
            if (revision != null)
                from.OnFieldEqual("AuditID", int.Parse(revision));

            select.OrderBy(from["AuditID"], Sort.Ascending);

            batch.Statements.Add(select);

            // Serializes batch execution among all callers that lock this same data store
            // instance.
            lock (_dataStore)
                _dataStore.Execute(batch);

            
            var payloadType = (string)new DB.Str(type.Value);
            var payloadValue = (string)new DB.Str(value.Value);
            return new Payload
            {
                ID = id,
                Type = payloadType,
                DataPayload = UpgradePayload(payloadType, payloadValue),
            };
        }

        private Guid BuildPayloadId()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// The callback receives the new payload id and must return the Oid of the asset it saved.
        /// </summary>
        private Oid SaveAssociatedAsset(Func<Guid, Oid> saveAssociatedAsset, Guid payloadId)
        {
            return saveAssociatedAsset(payloadId);
        }

        private Oid UpdateAssociatedAsset(Func<Oid> updateAssociatedAsset)
        {
            return updateAssociatedAsset();
        }

        /// <summary>
        /// PublishDate is the database's current date, not the application clock. Value is the
        /// payload serialized in the published style. AuditID ties the row to the associated
        /// asset's Moment.
        /// </summary>
        private InsertStatement BuildInsertStatement<TPayload>(TPayload payload, string payloadTypeName, string description, Guid payloadId, Oid associatedAssetOid)
        {
            var insert = new InsertStatement("PublishedPayload");
            insert.Insert("ID", payloadId);
            insert.Insert("Type", payloadTypeName);
            insert.Insert("Description", description);
            insert.Insert("PublishDate", Expression.CurrentDate());
            insert.Insert("Value", _serializer.Serialize(payload, JsonSerializerStyle.PublishedPayloadStyle));
            insert.Insert("AuditID", Expression.Infer(associatedAssetOid.Moment));

            return insert;
        }

        private Batch BuildBatch(InsertStatement insert)
        {
            var batch = new Batch();
            batch.Statements.Add(insert);

            return batch;
        }

        /// <summary>
        /// Uses the same lock as Get and GetDetails.
        /// </summary>
        private void ExecuteBatch(Batch batch)
        {
            lock (_dataStore)
                _dataStore.Execute(batch);
        }

        private PublicationId BuildPublicationId(Oid associatedAssetOid, Guid payloadId)
        {
            return new PublicationId
            {
                Oid = associatedAssetOid,
                Guid = payloadId,
            };
        }

        /// <summary>
        /// Only PublishedRoadmap payloads with content go through the transformer. Other or
        /// unrecognized type names, and null or empty payloads, come back unchanged. The upgraded
        /// JSON is written without indentation.
        /// </summary>
        private string UpgradePayload(string type, string payload)
        {
            if (!Enum.TryParse(type, out PublicationType publicationType) || publicationType != PublicationType.PublishedRoadmap || String.IsNullOrEmpty(payload))
                return payload;

            var upgraded = _payloadTransformer.Execute(ParsePayload(payload));
            return upgraded.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// The Roadmapping property holds JSON as a string. It is parsed into a nested object so
        /// the transformer sees structure. If the property is missing or empty, the document is
        /// returned as it is.
        /// </summary>
        private static JObject ParsePayload(string payload)
        {
            var result = JObject.Parse(payload);
            if (String.IsNullOrEmpty((string)result["Roadmapping"]))
                return result;
            var roadmapping = JObject.Parse((string)result["Roadmapping"]);
            result["Roadmapping"] = roadmapping;
            return result;
        }




        /// <summary>
        /// Reads the description, type, publish date and byte length of Value for the ID and
        /// optional revision. The same batch then throws "Violation'Published'Removed" when the
        /// length is null or 0, which covers both a missing row and an empty value.
        /// </summary>
        public PublishedDetailModel GetDetails(Guid id, string revision = null)
        {
            Batch batch = new Batch();


            var statement = new SimpleSelectStatement();
            var length = batch.Variable("Length", DbType.Int32);
            var description = batch.OutputParameter("Description", DbType.String);
            var type = batch.OutputParameter("Type", DbType.String);
            var publishedDate = batch.OutputParameter("PublishDate", DbType.DateTime);

            
            var from = statement.From("PublishedPayload");
            from.OnFieldEqual("ID", id);
            
            if (revision != null)
                from.OnFieldEqual("AuditID", int.Parse(revision));
            
            statement.Assign(length, Expression.DataLength(@from["Value"]));
            statement.Assign(description, @from["Description"]);
            statement.Assign(type, @from["Type"]);
            statement.Assign(publishedDate, @from["PublishDate"]);

            statement.OrderBy(from["AuditID"], Sort.Ascending);
            batch.Statements.Add(statement);

            // DataLength is null when no row assigned the variable, so the null check catches a
            // missing payload.
            var check = Predicate.IsNull(length).Or(length.EqualTo(0));

            batch.Statements.Add(new IfStatement(check, new ThrowStatement("Violation'Published'Removed")));


            lock (_dataStore)
                _dataStore.Execute(batch);
            
            // The stored date is marked as UTC, converted to local time by the time provider, and
            // cut to its date part before formatting.
            DateTime raw = ((DateTime)publishedDate.Value).AsUtc();
            DateTime publishDate = _time.ToLocal(raw).Date;
            return new PublishedDetailModel
            {
                
                Description = (string)new DB.Str(description.Value),
                PublishDate = new DB.DateTime(publishDate).ToString(),
                Type = (string)new DB.Str(type.Value)
            };
        }

    }
}
