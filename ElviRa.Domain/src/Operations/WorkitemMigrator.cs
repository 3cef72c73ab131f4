/*
 * Converts a work item into another asset type in stages that the caller drives. The constructor
 * loads the source with all attributes of its type. Begin puts the source into Transition and
 * saves a new destination, also in Transition, built from copied writable attributes, rank and
 * optional caller data. The caller may then move children and actuals and copy attachments and
 * links to the destination. Finish renames and deletes the source and activates the destination.
 * Destination throws until Begin has run, so every later step depends on Begin being called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class WorkitemMigrator
    {
        private readonly IMetaModel _meta;
        private readonly IServices _services;
        private readonly Asset _source;
        private Asset _destination;
        /// <summary>
        /// Holds the source type's non-read-only attributes as a deferred LINQ query, re-evaluated
        /// each time it is enumerated.
        /// </summary>
        private readonly IEnumerable<IAttributeDefinition> _writableAttributes;
        private readonly IAssetType _destinationType;
        private readonly IAssetType _sourceType;
        /// <summary>
        /// Holds the source AssetState captured in Begin before it is overwritten with Transition;
        /// Finish uses it to choose Template or Active.
        /// </summary>
        private AssetState _initialAssetState;

        /// <summary>
        /// destinationType and sourceType are asset type names resolved through the meta model. The
        /// source is loaded once here with every attribute of its type, and all later copies, moves
        /// and renames read from this in-memory asset.
        /// </summary>
        public WorkitemMigrator(IMetaModel meta, IServices services, Oid sourceOid, string destinationType, string sourceType) {
            _meta = meta;
            _services = services;
            _destinationType = _meta.GetAssetType(destinationType);
            _sourceType = _meta.GetAssetType(sourceType);
            ICollection<IAttributeDefinition> sourceAttributeDefinitions = _sourceType.GetAllAttributeDefinitions();
            _writableAttributes = sourceAttributeDefinitions.Where(definition => !definition.IsReadOnly);
            var sourceQuery = new Query2(sourceOid.Momentless) {Selection = new AttributeSelection(sourceAttributeDefinitions)};
            _source = services.Retrieve(sourceQuery).GetOnlyAsset();
        }

        public Asset Destination {
            get {
                if (_destination == null) {
                    throw new InvalidOperationException("Destination Asset does not exist yet.  Call Begin() first.");
                }
                return _destination;
            }
        }

        public Asset Source {
            get {
                return _source;
            }
        }

        /// <summary>
        /// Puts the source in Transition and saves the new destination in one batch, so both land
        /// together or neither does.
        /// </summary>
        public void Begin(string changeComment, IDictionary data) {
            IBatchSave batchSave = _services.SaveBatch(SaveReason.ExecuteOperation, changeComment);
            // The state must be read before the next line replaces it with Transition, or Finish
            // would lose the original.
            _initialAssetState = (AssetState) _source.GetAttributeValue("AssetState");
            _source.SetCalculatedAttribute(_source.AssetType.GetAttributeDefinition("AssetState"), WorkitemState.Transition);
            batchSave.SaveAsset(_source);
            _destination = _services.GetNewAsset(_destinationType, null);
            // Order matters: basic attributes, then rank, then caller data. Caller data for the
            // same attribute therefore overwrites the copied value.
            CopyBasicAttributes();
            GivePlaceInLine();
            if (data != null) {
                GiveCustomAndModifiedAttributes(data);
            }
            // The destination stays in Transition until Finish makes it Active or Template.
            _destination.SetCalculatedAttribute(_destinationType.GetAttributeDefinition("AssetState"), WorkitemState.Transition);
            batchSave.SaveAsset(_destination);
            batchSave.Execute();
        }

        /// <summary>
        /// Non-relation attributes always pass. A relation passes only when Is reports the source's
        /// related type as matching the related type of the destination attribute with the same
        /// name. The destination type is expected to define an attribute of that name.
        /// </summary>
        private bool IsRelationOfInterest(IAttributeDefinition sourceAttributeDef) {
            return sourceAttributeDef.AttributeType == AttributeType.Relation ?
                sourceAttributeDef.RelatedAssetType.Is(_destinationType.GetAttributeDefinition(sourceAttributeDef.Name).RelatedAssetType) : true;
        }

        /// <summary>
        /// Multivalue attributes are appended to the destination, and single-value ones are set.
        /// Rank attributes are left out of the single-value copy and are handled by
        /// GivePlaceInLine.
        /// </summary>
        public void CopyBasicAttributes() {
            var multiValueAttributeDefinitions = _writableAttributes.Where(definition => definition.IsMultivalue).ToList();
            var singleValueAttributeDefinitions = _writableAttributes.Where(
                definition => !(definition.IsMultivalue || definition.AttributeType == AttributeType.Rank)).ToList();
            multiValueAttributeDefinitions.Where(IsRelationOfInterest).ForEach(
                d => Destination.AddAttributeValues(d, _source.GetAttributeValues(d)));
            singleValueAttributeDefinitions.Where(IsRelationOfInterest).ForEach(d => Destination.SetAttributeValue(d, _source.GetAttributeValue(d)));
        }

        /// <summary>
        /// This applies only when the source type has an Order attribute. The destination takes the
        /// Before value of the source's rank.
        /// </summary>
        public void GivePlaceInLine() {
            IAttributeDefinition rankAttributeDefinition;
            if (_sourceType.TryGetAttributeDefinition("Order", out rankAttributeDefinition)) {
                Destination.SetAttributeValue(rankAttributeDefinition, ((Rank) _source.GetAttributeValue(rankAttributeDefinition)).Before);
            }
        }

        /// <summary>
        /// Keys the meta model cannot resolve, and read-only attributes, are skipped, and
        /// single-value attributes are set to the raw value. A multivalue value must be a JSON
        /// array string of objects such as [{"added":true,"removed":false,"value":"X:1"}], which
        /// adds X:1. Each entry needs an added field, removed is read only when added is false, and
        /// an entry with both false changes nothing.
        /// </summary>
        public void GiveCustomAndModifiedAttributes(IDictionary data) {
            IAttributeDefinition attributeDefinition;
            foreach (string key in data.Keys) {
                if (_meta.TryGetAttributeDefinition(key, out attributeDefinition)) {
                    if (attributeDefinition.IsReadOnly) {
                        continue;
                    }
                    if (!attributeDefinition.IsMultivalue) {
                        Destination.SetAttributeValue(attributeDefinition, data[key]);
                        continue;
                    }

                    var values = JArray.Parse(data[key].ToString());
                    foreach (JObject value in values) {
                        if ((bool) value["added"]) {
                            Destination.AddAttributeValue(attributeDefinition, (string) value["value"]);
                        } else if ((bool) value["removed"]) {
                            Destination.RemoveAttributeValue(attributeDefinition, (string) value["value"]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reparents every child listed on the loaded source to the destination in one batch. Each
        /// child is saved as a fresh asset carrying only the new Parent.
        /// </summary>
        public void MoveChildren(string changeComment) {
            IBatchSave batchSave = _services.SaveBatch(SaveReason.ExecuteOperation, changeComment);
            foreach (Oid child in _source.GetAttributeValues("Children")) {
                var childAsset = new StandardAsset(child);
                childAsset.SetAttributeValue(_meta.GetAttributeDefinition("Workitem.Parent"), Destination.Oid);
                batchSave.SaveAsset(childAsset);
            }
            batchSave.Execute();
        }

        /// <summary>
        /// Points every actual listed on the loaded source at the destination in one batch, using a
        /// fresh asset per actual that carries only the Workitem value.
        /// </summary>
        public void MoveActuals(string changeComment) {
            IBatchSave batchSave = _services.SaveBatch(SaveReason.ExecuteOperation, changeComment);
            foreach (Oid actual in _source.GetAttributeValues("Actuals")) {
                var actualAsset = new StandardAsset(actual);
                actualAsset.SetAttributeValue(_meta.GetAttributeDefinition("Actual.Workitem"), Destination.Oid);
                batchSave.SaveAsset(actualAsset);
            }
            batchSave.Execute();
        }

        /// <summary>
        /// Copies each attachment separately through AssetCopier, passing a map from the source's
        /// momentless oid to the destination oid. The attachments are copied, not moved.
        /// </summary>
        public void CopyAttachments(string changeComment) {
            var copier = new AssetCopier(SaveReason.CopyAsset);
            foreach (Oid attachmentOid in _source.GetAttributeValues("Attachments")) {
                copier.CopyAsset(attachmentOid,
                    new Dictionary<object, object> {{_source.Oid.Momentless, Destination.Oid}},
                    _services,
                    _meta,
                    changeComment);
            }
        }

        /// <summary>
        /// Same as CopyAttachments, but for the source's links.
        /// </summary>
        public void CopyLinks(string changeComment) {
            var copier = new AssetCopier(SaveReason.CopyAsset);
            foreach (Oid linkOid in _source.GetAttributeValues("Links")) {
                copier.CopyAsset(linkOid,
                    new Dictionary<object, object> {{_source.Oid.Momentless, Destination.Oid}},
                    _services,
                    _meta,
                    changeComment);
            }
        }

        /// <returns>The new asset Oid</returns>
        public Oid Finish(string changeComment) {
            // The destination's short name is fetched with a fresh query rather than read from the
            // in-memory Destination.
            var destinationQuery = new Query2(Destination.Oid);
            destinationQuery.Selection.Add(Destination.AssetType.ShortNameAttribute);
            Asset newDestination = _services.Retrieve(destinationQuery).GetOnlyAsset();
            var destinationValue = (string) newDestination.GetAttributeValue(Destination.AssetType.ShortNameAttribute);

            IAttributeDefinition assetStateAttributeDefinition = _source.AssetType.GetAttributeDefinition("AssetState");
            var newName = (string) _source.GetAttributeValue(_source.AssetType.NameAttribute);
            // For example, a source named "Login" and a destination short name "S-1" give "Login
            // (Converted To S-1)".
            newName = string.Format("{0} (Converted To {1})", newName, destinationValue);
            // The source rename and deletion and the destination's new state all go into this one
            // batch.
            IBatchSave batchSave = _services.SaveBatch(SaveReason.ExecuteOperation, changeComment);
            _source.SetAttributeValue(_source.AssetType.NameAttribute, newName);
            _source.SetCalculatedAttribute(assetStateAttributeDefinition, AssetState.Deleted);
            batchSave.SaveAsset(_source);

            // A source that started as Template keeps the destination a Template; any other
            // initial state, including Closed, makes it Active.
            AssetState newDestinationState = _initialAssetState == AssetState.Template ? AssetState.Template : AssetState.Active;
            Destination.SetCalculatedAttribute(_destinationType.GetAttributeDefinition("AssetState"), newDestinationState);
            batchSave.SaveAsset(Destination);

            batchSave.Execute();
            return Destination.Oid;
        }
    }
}
