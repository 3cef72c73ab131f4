/*
 * Turns a multi-document YAML stream into new assets. Each document's root mapping is read, and
 * config-only documents are skipped. The rest become assets made by the repository and filled with
 * scalar attributes, literal relationship references and query-resolved references. Alias
 * references among values are swapped for oid tokens from the shared AliasDict. Each created asset
 * whose root is aliased adds its own alias to that dictionary, so later documents in the stream
 * can refer to earlier ones. Any exception ends processing and is returned as a failed
 * CommandResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProcessAssetCreateCommands
    {
        /// <summary>
        /// Documents are handled in stream order, which matters because an alias can only resolve
        /// once the document defining it has been created. The success result carries only the
        /// first created oid token. If every document was skipped, indexing the empty list throws
        /// and the catch returns a failure instead.
        /// </summary>
        public static CommandResult Process(IAssetRepository assetRepository, YamlStream stream, AliasDict aliasDict, IProcessYamlQuery processYamlQuery)
        {
            try
            {
                var assetRootNodes = GetRootAssetNodes(stream.Documents);
                var newOidTokenCreated = new List<string>();
                foreach (var assetRootNode in assetRootNodes)
                {
                    var attributes = GetAttributesMapping(assetRootNode);
                    // The change comment is read before creation and passed to Create rather than
                    // set on the asset; SetAssetAttributes filters it out of the attributes.
                    var changeCommentValueOrDefault = GetChangeCommentValueOrDefault(attributes);

                    IAssetBase asset = CreateNewAsset(assetRepository, assetRootNode, aliasDict, processYamlQuery, attributes);
                    if (asset == null)
                        continue;

                    var newOid = assetRepository.Create(asset, changeCommentValueOrDefault);
                    var oidToken = newOid.OidToken;
                    newOidTokenCreated.Add(oidToken);
                    // Registering the alias only after Create means it holds the real oid token,
                    // which later documents then resolve through GetAliasedValueOrDefault.
                    if (assetRootNode.IsAliased())
                    {
                        var alias = assetRootNode.GetAlias();
                        aliasDict.Add(alias, oidToken);
                    }
                }
                return CommandResult.Succeeded(newOidTokenCreated[0]); 
            }
            catch (Exception e)
            {
                return CommandResult.Failed(e);
            }
        }

        private static IAssetBase CreateNewAsset(IAssetRepository assetRepository, YamlMappingNode assetRootNode, AliasDict aliasDict, IProcessYamlQuery processYamlQuery, YamlMappingNode attributes)
        {
            // A root whose only key is the config key produces no asset, and the null return tells
            // Process to skip the document.
            if (IsConfigCommand(assetRootNode))
                return null;

            var assetType = attributes.GetChildNodeString(AssetRepositoryConstants.AssetTypeKey);
            var asset = assetRepository.New(assetType);
            SetAssetAttributes(asset, attributes, aliasDict, processYamlQuery);
            return asset;
        }

        private static bool IsConfigCommand(YamlMappingNode assetRootNode)
        {
            return assetRootNode.Children.Count == 1 && assetRootNode.MapContainsKey(AssetRepositoryConstants.ConfigKey);
        }

        private static void SetAssetAttributes(IAssetBase asset, YamlMappingNode assetRootNode, AliasDict aliasDict, IProcessYamlQuery processYamlQuery)
        {
            // The type key and change comment are removed so they are not written as ordinary
            // attributes. The remaining children are then split by node kind across three passes:
            // scalars, sequences and mappings.
            var attributes = assetRootNode.FilterMappingNode(AssetRepositoryConstants.AssetTypeKey, AssetRepositoryConstants.AttributeChangeComment);
            SetAssetScalarAttributes(asset, aliasDict, attributes);
            SetAssetRelationshipLiteralReferenceAttributes(asset, aliasDict, attributes);
            SetAssetRelationshipQueriedReferenceAttributes(asset, aliasDict, attributes, processYamlQuery);
        }

        private static void SetAssetScalarAttributes(IAssetBase asset, AliasDict aliasDict, YamlMappingNode attributes)
        {
            foreach (var attribute in GetChildrenOfType<YamlScalarNode>(attributes.Children))
            {
                SetAssetScalarAttribute(asset, attribute, aliasDict);
            }
        }

        private static void SetAssetScalarAttribute(IAssetBase asset, KeyValuePair<YamlNode, YamlNode> attribute, AliasDict aliasDict)
        {
            var attributeName = ((YamlScalarNode) attribute.Key).Value;
            var attributValue = ((YamlScalarNode) attribute.Value).Value;
            attributValue = GetAliasedValueOrDefault(attributValue, aliasDict);
            asset[attributeName] = attributValue;
        }

        private static void SetAssetRelationshipLiteralReferenceAttributes(IAssetBase asset, AliasDict aliasDict, YamlMappingNode attributes)
        {
            foreach (var attribute in GetChildrenOfType<YamlSequenceNode>(attributes.Children))
            {
                // Every sequence element is cast to YamlScalarNode, so a non-scalar element throws
                // InvalidCastException, which Process reports as a failed result.
                foreach (YamlScalarNode attributValue in (YamlSequenceNode) attribute.Value)
                {
                    var attributeValue = attributValue.Value;
                    attributeValue = GetAliasedValueOrDefault(attributeValue, aliasDict);
                    asset.AddRelatedAssetByReference(attribute.Key.ToString(), attributeValue);
                }
            }
        }

        private static void SetAssetRelationshipQueriedReferenceAttributes(IAssetBase asset, AliasDict aliasDict, YamlMappingNode attributes, IProcessYamlQuery processYamlQuery)
        {
            foreach (var attribute in GetChildrenOfType<YamlMappingNode>(attributes.Children))
            {
                // A mapping value is evaluated as a query through processYamlQuery, and each
                // resulting value becomes a related-asset reference. Unlike the scalar and
                // sequence passes, these values are not passed through the alias dictionary.
                var values = attribute.Value.GetScalarValuesFromNode(processYamlQuery);
                foreach (var obj in values)
                {
                    asset.AddRelatedAssetByReference(attribute.Key.ToString(), obj);
                }
            }
        }

        private static IEnumerable<KeyValuePair<YamlNode, YamlNode>> GetChildrenOfType<T>(IDictionary <YamlNode, YamlNode> nodes)
        {
            return nodes.Where(n => n.Value is T);
        }

        private static IEnumerable<YamlMappingNode> GetRootAssetNodes(IEnumerable<YamlDocument> documents)
        {
            return documents.Select(d => d.RootNode as YamlMappingNode);
        }

        private static YamlMappingNode GetAttributesMapping(YamlMappingNode node)
        {
            // For an aliased root the attributes sit one level down, under its first key;
            // otherwise the root itself holds them.
            return node.IsAliased() ? node.Children.First().Value as YamlMappingNode : node;
        }

        private static string GetAliasedValueOrDefault (string value, AliasDict aliasDict)
        {
            // A value is replaced only when it has the alias prefix and is already registered. For
            // example, if aliasDict maps a prefixed value A to token T, then A becomes T. A
            // prefixed value that is not registered is returned and stored as written.
            if (value.StartsWithOrdinal(AssetRepositoryConstants.AliasPrefix) && aliasDict.ContainsKey(value))
            {
                value = aliasDict[value];
            }
            return value;
        }

        private static string GetChangeCommentValueOrDefault(YamlMappingNode attributes)
        {
            // When the key is missing, FirstOrDefault yields a default pair whose Value is null,
            // and the null-conditional then gives null. A null, empty or whitespace comment falls
            // back to the standard create-asset comment.
            var changeCommentNode = attributes.FirstOrDefault(x => x.Key.ToString() == AssetRepositoryConstants.AttributeChangeComment).Value;
            var changeCommentValueOrNull = changeCommentNode?.GetScalarValuesFromNode().FirstOrDefault();
            return string.IsNullOrWhiteSpace(changeCommentValueOrNull) ? AssetRepositoryConstants.ServicesCreateAssetComment : changeCommentValueOrNull;
        }
    }
}
