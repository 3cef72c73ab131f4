/*
 * Applies one YAML update command to a single asset. It reads the asset's OID token and a mapping
 * of attribute names to update nodes, and loads the asset with deleted assets included. Each
 * attribute node is routed by its shape to one of five paths: find-and-replace, clearing,
 * add/remove lists, a type-specific updater, or a plain scalar value. Find-and-replace, clearing
 * and read-only relation changes load and save their own copies at once, while plain adds and
 * removes are staged on the loaded asset and saved together at the end. Any exception is turned
 * into a failed CommandResult instead of propagating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;
using ElviRa.AssetRepository.Helpers;
using ElviRa.AssetRepository.Bulk.Updaters;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProcessAssetUpdateCommands
    {
        #region Static Methods
        /// <summary>
        /// On success the result carries the asset's momentless OID token. On failure it wraps
        /// whatever was thrown, and saves already made by the per-attribute paths before the
        /// exception are not undone.
        /// </summary>
        public static CommandResult Update(IMetaModel metaModel, IServices services, YamlMappingNode updateCommand)
        {
            CommandResult commandResult;

            try
            {
                var assetOidToken = updateCommand.GetChildNodeString(AssetRepositoryConstants.AssetOidKey);
                var updateAttributes = updateCommand.GetChildNode<YamlMappingNode>(AssetRepositoryConstants.AssetUpdateKey);
                var resultOidTokens = new List<string>();
                var asset = GetAssetByOid(assetOidToken, services, metaModel);

                UpdateAssetAttributes(asset, updateAttributes, services, metaModel);

                resultOidTokens.Add(asset.Oid.Momentless.Token);
                commandResult = CommandResult.Succeeded(asset.Oid.Momentless.Token);
            }
            catch (Exception ex)
            {
                commandResult = CommandResult.Failed(ex);
            }
            return commandResult;
        }

        /// <summary>
        /// Attributes are processed in map order, and the order of the checks below matters. A map
        /// with both find and replace keys is treated as find-and-replace before any other test
        /// runs, and a map is handed to the type-specific updater only when it has neither add nor
        /// remove. The change-comment entry is filtered out of the attributes, and its value, or
        /// the default, goes to every save.
        /// </summary>
        static void UpdateAssetAttributes(Asset asset, YamlMappingNode updateAttributes, IServices services, IMetaModel metaModel)
        {
            var changeComment = GetChangeCommentValueOrDefault(updateAttributes);

            var attributeUpdates = updateAttributes.FilterMappingNode(AssetRepositoryConstants.AttributeChangeComment);

            foreach (var update in attributeUpdates.Children)
            {
                // The YAML key is looked up by name as an attribute of the asset's own type.
                var attribDef = asset.AssetType.GetAttributeDefinition(update.Key.ToString());
                var assetAttributeNode = update.Value;
                var valuesToRemove = new List<string>();
                var valuesToAdd = new List<string>();

                //Relations use a special update syntax that requires special handling
                if (IsFindAndReplace(assetAttributeNode))
                {
                    // Find-and-replace saves its own freshly loaded copy, so nothing is staged on
                    // this asset for this attribute.
                    ProcessFindAndReplace(assetAttributeNode, asset.Oid, attribDef, services, changeComment);
                    continue;
                }
                else if (assetAttributeNode.IsEmptyArray())
                {
                    // An empty sequence, for example `Owners: []`, removes every current value and
                    // saves at once.
                    ClearMultiValueRelation(asset.Oid, attribDef, services, metaModel, changeComment);
                    continue;
                }
                else if (IsAddOrRemoveObject(assetAttributeNode))
                {
                    // For example `{add: [A], remove: [B]}` fills both lists for the calls below.
                    ProcessAddOrRemoveObject(assetAttributeNode, valuesToAdd, valuesToRemove);
                }
                else if (IsTypeSpecificUpdate(assetAttributeNode))
                {
                    // This path bypasses both lists, so the add and remove calls below do nothing
                    // for this attribute.
                    ProcessTypeSpecificUpdates(asset.Oid, attribDef, assetAttributeNode, services, metaModel);
                }
                else if (assetAttributeNode is YamlScalarNode)
                {
                    // A bare scalar is treated as one value to add: it replaces the value of a
                    // single-value attribute and is appended to a multivalue one.
                    valuesToAdd.Add(assetAttributeNode.ToString());
                }

                // Adds run before removes. When neither list was filled (type-specific
                // updates), both calls do nothing.
                AddAttributeValues(asset, valuesToAdd, attribDef, services, metaModel, changeComment);
                RemoveAttributeValues(asset, valuesToRemove, attribDef, services, metaModel, changeComment);
            }

            // This single save covers everything staged on this asset, and it runs even when every
            // attribute took a path that saved separately.
            SaveAndAcceptChanges(asset, services, changeComment);
        }

        /// <summary>
        /// The changes are accepted only after the save, so a failing save throws before the
        /// asset's changes are marked accepted.
        /// </summary>
        private static void SaveAndAcceptChanges(Asset asset, IServices services, string changeComment)
        {
            services.Save(asset, changeComment);
            asset.AcceptChanges();
        }

        /// <summary>
        /// Works on a fresh copy that selects only this attribute, not on the caller's asset. For
        /// LongText every occurrence is replaced: with find "foo" and replace "bar", "foo foo"
        /// becomes "bar bar". For a relation the value's string must equal find exactly. Any other
        /// attribute type throws, which fails the whole command. The copy is saved only if
        /// something changed.
        /// </summary>
        static void ProcessFindAndReplace(YamlNode node, Oid oid, IAttributeDefinition attribDef, IServices services, string changeComment)
        {
            var yamlMapping = (YamlMappingNode) node;
            var find = yamlMapping[AssetRepositoryConstants.FindKey].ToString();
            var replace = yamlMapping[new YamlScalarNode(AssetRepositoryConstants.ReplaceKey)].ToString();
            var asset = GetAssetWithSelection(attribDef, oid, services);
            var attributeValues = asset.GetAttributeValues(attribDef);
            bool saveAsset = false;

            foreach (var attributeValue in attributeValues)
            {
                switch (attribDef.AttributeType)
                {
                    case AttributeType.LongText:
                        {
                            //For LongText attributes (which hold HTML), just perform string replacement within the target Asset's Text attribute
                            var attributeText = attributeValue.ToString();
                            if (attributeText.Contains(find))
                            {
                                var newText = attributeText.Replace(find, replace);
                                asset.SetAttributeValue(attribDef, newText);
                                saveAsset = true;
                            }
                            break;
                        }
                    case AttributeType.Relation:
                        {
                            //For Relations (OneToOne, OneToMany, and ManyToMany), replace one Asset reference for another
                            if (attributeValue.ToString() == find)
                            {
                                asset.RemoveAttributeValue(attribDef, attributeValue.ToString());
                                asset.AddAttributeValue(attribDef, replace);
                                saveAsset = true;
                            }
                            break;
                        }
                    default:
                        throw new InvalidOperationException($"Cannot process find and replace on Attribute of type ${attribDef.AttributeType}");
                }
            }

            if (saveAsset)
                SaveAndAcceptChanges(asset, services, changeComment);
        }

        /// <summary>
        /// The current values are turned into strings so RemoveAttributeValues can coerce them
        /// back. For read-only relations, each related asset's reciprocal relation is cleared
        /// instead. The copy is saved even if it held no values.
        /// </summary>
        static void ClearMultiValueRelation(Oid oid, IAttributeDefinition attribDef, IServices services, IMetaModel metaModel, string changeComment)
        {
            var asset = GetAssetWithSelection(attribDef, oid, services);
            //Cast all attribute values to strings so we can call Remove later with an non-empty IList
            var attributeValues = asset.GetAttributeValues(attribDef).Cast<object>().Select(o => o.ToString()).ToArray();

            RemoveAttributeValues(asset, attributeValues, attribDef, services, metaModel, changeComment);
            SaveAndAcceptChanges(asset, services, changeComment);
        }

        /// <summary>
        /// Each raw string is coerced first. A read-only attribute cannot be set on this asset, so
        /// the related asset named by the value has its reciprocal relation pointed at this asset
        /// and is saved at once. A read-only attribute with no reciprocal relation throws.
        /// </summary>
        static void AddAttributeValues(Asset asset, IEnumerable<string> valuesToAdd, IAttributeDefinition attribDef, IServices services, IMetaModel metaModel, string changeComment)
        {
            foreach (var value in valuesToAdd)
            {
                var newValue = ValueFromObject(attribDef, value);

                if (attribDef.IsReadOnly)
                {
                    //To add Read-Only relations like Requests or Actuals, we need to follow the ReciprocalRelation
                    //and reverse the Asset hierarchy to include the target Asset (oid) as a child.
                    if (attribDef.ReciprocalRelation != null)
                        SetRelatedAssetReciprocalRelationAttributeValue(attribDef, value, asset.Oid, services, metaModel, changeComment);
                    else
                        throw new InvalidOperationException($"Could not add related Asset with OID {newValue} because the relation {attribDef} does not have a ReciprocalRelation.");
                }
                else
                {
                    SetAttributeValue(asset, attribDef, newValue);
                }
            }
        }

        /// <summary>
        /// An empty list does nothing. For a writable attribute, all values are coerced and removed
        /// in one call on the staged asset. For a read-only attribute, each related asset's
        /// reciprocal relation is set to an empty string and saved separately.
        /// </summary>
        static void RemoveAttributeValues(Asset asset, ICollection<string> valuesToRemove, IAttributeDefinition attribDef, IServices services, INameResolver metaModel, string changeComment)
        {
            if (valuesToRemove.Count > 0)
            {
                if (!attribDef.IsReadOnly)
                {
                    asset.RemoveAttributeValues(attribDef, valuesToRemove.Select(v => ValueFromObject(attribDef, v)).ToList());
                }
                else
                {
                    if (attribDef.ReciprocalRelation != null)
                    {
                        foreach (var val in valuesToRemove)
                        {
                            SetRelatedAssetReciprocalRelationAttributeValue(attribDef, val, string.Empty, services, metaModel, changeComment);
                        }
                    }
                    else
                        throw new InvalidOperationException($"Could not remove relationship from Asset with OID {asset.Oid.Token} because the relation {attribDef} does not have a ReciprocalRelation.");
                }
            }
        }

        /// <summary>
        /// newValue is this asset's Oid when adding and an empty string when removing, so the
        /// related asset either points back here or drops the link.
        /// </summary>
        static void SetRelatedAssetReciprocalRelationAttributeValue(IAttributeDefinition attribDef, string oidToken, object newValue, IServices services, INameResolver metaModel, string changeComment)
        {
            var asset = GetAsset(attribDef, oidToken, services, metaModel);
            asset.SetAttributeValue(attribDef.ReciprocalRelation, newValue);
            SaveAndAcceptChanges(asset, services, changeComment);
        }

        /// <summary>
        /// The token is coerced as a value of attribDef first, so a relation given by name is
        /// resolved the same way as in AddAttributeValues.
        /// </summary>
        static Asset GetAsset(IAttributeDefinition attribDef, string oidToken, IRetrieveData services, INameResolver metaModel)
        {
            var rawValue = ValueFromObject(attribDef, oidToken);
            return GetAssetByOid(rawValue, services, metaModel);
        }

        static Asset GetAssetByOid(object oidToken, IRetrieveData services, INameResolver metaModel)
        {
            var oid = Oid.FromToken(oidToken.ToString(), metaModel);
            // ConsiderDeleted lets deleted assets be found as well.
            var query = new Query2(oid) { ConsiderDeleted = true };
            var queryResult = services.Retrieve(query);
            return queryResult.GetOnlyAsset();
        }        

        /// <summary>
        /// Unlike GetAssetByOid, this query does not set ConsiderDeleted, and it selects only the
        /// one attribute that is about to be read or changed.
        /// </summary>
        static Asset GetAssetWithSelection(IAttributeDefinition attribDef, Oid oid, IRetrieveData services)
        {
            var query = new Query2(oid);
            query.Selection.Add(attribDef);
            var queryResult = services.Retrieve(query);
            return queryResult.GetOnlyAsset();
        }

        /// <summary>
        /// Multivalue attributes get the value appended; single-value attributes have it replaced.
        /// </summary>
        static void SetAttributeValue(Asset asset, IAttributeDefinition attribDef, object value)
        {
            if (attribDef.IsMultivalue)
                asset.AddAttributeValue(attribDef, value);
            else
                asset.SetAttributeValue(attribDef, value);
        }

        /// <summary>
        /// Strings for non-relation attributes pass through unchanged. For a relation, Coerce is
        /// tried first; if it throws OidException, the string is taken as a name and turned into a
        /// Moniker of the related asset type.
        /// </summary>
        static object ValueFromObject(IAttributeDefinition attribDef, string rawValue)
        {
            if (attribDef.AttributeType != AttributeType.Relation)
                return rawValue;

            try
            {
                return attribDef.Coerce(rawValue);
            }
            catch (OidException)
            {
                return Moniker.FromName(attribDef.RelatedAssetType, rawValue);
            }
        }

        static bool IsFindAndReplace(YamlNode node)
        {
            // Both keys must be present; the add/remove check below needs only one of its keys.
            return node.IsMapContainingKeys(AssetRepositoryConstants.FindKey, AssetRepositoryConstants.ReplaceKey);
        }

        static bool IsAddOrRemoveObject(YamlNode node)
        {
            return node.IsMapContainingAnyMatchingKey(AssetRepositoryConstants.AddKey, AssetRepositoryConstants.RemoveKey);
        }

        /// <summary>
        /// This is reached only after the find-and-replace and add/remove checks, so any other
        /// mapping counts as a type-specific update.
        /// </summary>
        static bool IsTypeSpecificUpdate(YamlNode node)
        {
            return node is YamlMappingNode;
        }

        /// <summary>
        /// Keys other than add and remove are ignored, and each value is flattened to scalar
        /// strings, so one item or a sequence both work.
        /// </summary>
        static void ProcessAddOrRemoveObject(YamlNode node, List<string> valuesToAdd, List<string> valuesToRemove)
        {
            var mappingNode = (YamlMappingNode)node;
            foreach (var mapping in mappingNode)
            {
                if (mapping.Key.ToString() == AssetRepositoryConstants.AddKey)
                {
                    valuesToAdd.AddRange(mapping.Value.GetScalarValuesFromNode());
                }
                else if (mapping.Key.ToString() == AssetRepositoryConstants.RemoveKey)
                {
                    valuesToRemove.AddRange(mapping.Value.GetScalarValuesFromNode());
                }
            }
        }

        /// <summary>
        /// Takes the first scalar under the add key of the change-comment map, so `{add: [Fixed
        /// typo]}` gives "Fixed typo". A missing entry yields a default pair whose Value is null,
        /// and a non-map value or a blank comment likewise falls back to ServicesSaveComment.
        /// </summary>
        static string GetChangeCommentValueOrDefault(YamlMappingNode attributes)
        {
            var valueNode = attributes.FirstOrDefault(x => x.Key.ToString() == AssetRepositoryConstants.AttributeChangeComment)
                .Value as YamlMappingNode;
            var commentArray = valueNode?[AssetRepositoryConstants.AddKey]?.GetScalarValuesFromNode().FirstOrDefault();
            return !string.IsNullOrWhiteSpace(commentArray)
                ? commentArray
                : AssetRepositoryConstants.ServicesSaveComment;
        }

        /// <summary>
        /// Only the first entry of the mapping is passed on, as a key and the string of its value;
        /// further entries are ignored. The updater receives the OID rather than the loaded asset,
        /// and it gets no change comment.
        /// </summary>
        static void ProcessTypeSpecificUpdates(Oid oid, IAttributeDefinition attribDef, YamlNode node, IServices services, IMetaModel metaModel)
        {
            var typeSpecificUpdater = BulkAttributeTypeUpdaters.FindUpdaterForAttributeType(attribDef.AttributeType);
            var mappingNode = node as YamlMappingNode;
            var updates = new Dictionary<string, object>()
            {
                { mappingNode.Children.First().Key.ToString(), mappingNode.Children.First().Value.ToString()}
            };
            typeSpecificUpdater.Update(oid, attribDef, updates);
        }
        #endregion
    }
}
