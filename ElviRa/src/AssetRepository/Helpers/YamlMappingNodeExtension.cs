/*
 * Extension helpers over YamlDotNet nodes that classify asset-repository command mappings by the
 * reserved keys they hold, wrap and unwrap one-entry aliased mappings, and pull scalars, mappings
 * or JSON out of them. The classifying predicates are built from MapContainsKey, IsAliased and
 * IsAutoAliased. NewAutoAlias feeds CreateAliasedNode, and a wrapper built that way is what
 * IsCreateProjection later recognises. GetQueryBody turns a node back into YAML text and swaps
 * aliases for oids from an AliasDict. The add/remove helpers only append to collections the caller
 * supplies and never clear them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.AssetRepository.Bulk;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;
using Newtonsoft.Json;
using YamlDotNet.Serialization;
using JObject = Newtonsoft.Json.Linq.JObject;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using JToken = Newtonsoft.Json.Linq.JToken;

namespace ElviRa.AssetRepository.Helpers
{
    public static class YamlMappingNodeExtension
    {
        internal static bool IsScalar(this YamlNode node)
        {
            return node is YamlScalarNode;
        }

        internal static bool IsArray(this YamlNode node)
        {
            return node is YamlSequenceNode;
        }

        internal static bool IsYamlMappingNode(this YamlNode node)
        {
            return node is YamlMappingNode;
        }

        internal static bool IsConfig(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.ConfigKey);
        }

        /// <summary>
        /// Only the asset-type key is tested here; IsCreateCommand adds the exclusions for aliased
        /// and config mappings.
        /// </summary>
        internal static bool IsCreate(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.AssetTypeKey);
        }

        internal static bool IsUpdateCommand(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.AssetUpdateKey);
        }

        internal static bool IsOperationCommand(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.AssetExecuteKey);
        }

        internal static bool IsQuery(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.AssetQueryKey);
        }

        /// <summary>
        /// Holding the oid key is what makes a mapping a projection; the update and operation
        /// variants require a second key in the same mapping, not in a wrapper around it.
        /// </summary>
        internal static bool IsProjection(this YamlMappingNode node)
        {
            return node.MapContainsKey(AssetRepositoryConstants.AssetOidKey);
        }

        internal static bool IsUpdateProjection(this YamlMappingNode node)
        {
            return node.IsProjection() && node.IsUpdateCommand();
        }

        internal static bool IsOperationProjection(this YamlMappingNode node)
        {
            return node.IsProjection() && node.IsOperationCommand();
        }

        /// <summary>
        /// Needs fewer than three children, some key starting with the alias prefix and some key
        /// ending in the auto-alias suffix; a CreateAliasedNode result passes because its single
        /// key carries both.
        /// </summary>
        internal static bool IsCreateProjection(this YamlMappingNode node)
        {
            return node.IsAliased() && node.IsAutoAliased();
        }

        /// <summary>
        /// A mapping that is aliased or carries the config key is never a create command, even when
        /// it also holds the asset-type key.
        /// </summary>
        internal static bool IsCreateCommand(this YamlMappingNode node)
        {
            return !node.IsAliased() && !node.IsConfig() && node.IsCreate();
        }

        /// <summary>
        /// Wraps the node under a fresh prefix-plus-GUID-plus-suffix key, giving every call a distinct alias.
        /// </summary>
        internal static YamlMappingNode CreateAliasedNode(this YamlMappingNode node)
        {
            var generatedAlias = NewAutoAlias();

            var aliasedMappingNode = new YamlMappingNode
                {
                    {new YamlScalarNode(generatedAlias), node}
                };

            return aliasedMappingNode;
        }

        /// <summary>
        /// Expects an aliased wrapper: its first child's value is taken as the content and cast to
        /// a mapping, so an empty node or a non-mapping first value throws.
        /// </summary>
        internal static bool GetConfigOptionBoolean(this YamlMappingNode node, string configOptionName, bool defaultValue)
        {
            var aliasedNodeContent = node.GetAliasedNodeContent();
            if (!aliasedNodeContent.IsConfig())
            {
                return defaultValue;
            }

            var scalars = aliasedNodeContent.GetScalarsAndScalarsFromSequences();
            // True when the option name is among the scalars GetScalarsAndScalarsFromSequences
            // collects; the default can only turn false into true, so with defaultValue true the
            // result is always true.
            return scalars.Contains(configOptionName) || defaultValue;
        }

        /// <summary>
        /// Each entry the projector yields is handled separately through handleNode, always with
        /// the flag set to true; the handler and targetList are passed through untouched.
        /// </summary>
        internal static void HandleDeferredCommand(this YamlMappingNode command, Func<YamlMappingNode, YamlMappingNode> projector, Func<YamlMappingNode, CommandResult> handler, Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, System.Collections.IList, bool> handleNode, System.Collections.IList targetList, bool extractAliasedContent = true)
        {
            foreach (var kvp in projector(command))
            {
                var command1 = kvp;
                // Re-wrapping the single entry keeps the alias key paired with its content, so
                // GetAliasedNodeContent can unwrap it; with extraction on, that content must be a
                // mapping or the cast throws.
                var innerNode = new YamlMappingNode(new[] {command1});
                var evaluatedCommand = extractAliasedContent ? innerNode.GetAliasedNodeContent() : innerNode;

                 handleNode(handler, evaluatedCommand, targetList, true);
            }
        }

        /// <summary>
        /// Writes the node as a one-document YAML stream into sb through sw, then replaces each
        /// alias with its oid by plain substring replacement over the whole text, in the
        /// dictionary's enumeration order. For example, an entry mapping alias A to oid O turns
        /// every occurrence of A in the text into O.
        /// </summary>
        internal static string GetQueryBody(this YamlMappingNode node, AliasDict aliasDict)
        {
            var sb = new StringBuilder();
            var sw = new StringWriter(sb);

            var stream = node.CreateSingleDocumentStream();
            stream.Save(sw);

            var queryBodyWithAliases = sb.ToString();

            // Without a dictionary the text keeps its aliases unchanged.
            if (aliasDict == null)
            {
                return queryBodyWithAliases;
            }

            foreach (var kvp in aliasDict)
            {
                var alias = kvp.Key;
                var oid = kvp.Value;
                queryBodyWithAliases = queryBodyWithAliases.Replace(alias, oid);
            }

            return queryBodyWithAliases;
        }

        /// <summary>
        /// A mapping is aliased when it has at most two children and any key starts with the alias
        /// prefix; scalars and sequences never are. A CreateAliasedNode wrapper, with one prefixed
        /// key, qualifies, while a three-entry mapping never does, whatever its keys.
        /// </summary>
        internal static bool IsAliased(this YamlNode node)
        {
            if (node.IsYamlMappingNode())
            {
                var mappingNode = (YamlMappingNode)node;

                return mappingNode.Children.Count < 3 && mappingNode.Children.Any(c => c.Key.ToString().StartsWithOrdinal(AssetRepositoryConstants.AliasPrefix));
            }
            return false;
        }

        /// <summary>
        /// A fresh prefix-plus-GUID-plus-suffix alias; IsAutoAliased recognises it by the suffix.
        /// </summary>
        internal static string NewAutoAlias()
        {
            return AssetRepositoryConstants.AliasPrefix + Guid.NewGuid() + AssetRepositoryConstants.AutoAliasSuffix;
        }

        /// <summary>
        /// Uses the same size limit as IsAliased but matches the auto-alias suffix, so aliases
        /// whose key lacks that suffix are not auto-aliased.
        /// </summary>
        internal static bool IsAutoAliased(this YamlNode node)
        {
            if (node.IsYamlMappingNode())
            {
                var mappingNode = (YamlMappingNode)node;

                return mappingNode.Children.Count < 3 && mappingNode.Children.Any(c => c.Key.ToString().EndsWithOrdinal(AssetRepositoryConstants.AutoAliasSuffix));
            }
            return false;
        }

        /// <summary>
        /// The first key is read as the alias, so First throws on an empty mapping.
        /// </summary>
        internal static string GetAlias(this YamlMappingNode node)
        {
            return (string)node.Children.First().Key;
        }

        /// <summary>
        /// The first child's value is cast to a mapping; this throws on an empty node or when that
        /// value is a scalar or a sequence.
        /// </summary>
        internal static YamlMappingNode GetAliasedNodeContent(this YamlMappingNode node)
        {
            return (YamlMappingNode)node.Children.First().Value;
        }

        /// <summary>
        /// The string key is matched against scalar keys with the same text.
        /// </summary>
        internal static bool MapContainsKey(this YamlMappingNode node, string key)
        {
            return node.Children.ContainsKey(key);
        }

        /// <summary>
        /// The indexer throws for a missing key; a key whose node is of another type yields null
        /// through the as cast.
        /// </summary>
        internal static T GetChildNode<T>(this YamlMappingNode node, string key) where T : class
        {
            return node.Children[key] as T;
        }

        /// <summary>
        /// A missing key throws, and a non-scalar value leaves the cast null, so reading Value then
        /// throws.
        /// </summary>
        internal static string GetChildNodeString(this YamlMappingNode node, string key)
        {
            return node.GetChildNode<YamlScalarNode>(key).Value;
        }

        internal static YamlStream CreateSingleDocumentStream(this YamlNode node)
        {
            return new YamlStream(new YamlDocument(node));
        }

        /// <summary>
        /// Builds a new mapping holding every child except those whose key text equals one of
        /// keysToExclude; the child nodes themselves are reused in the new mapping, not duplicated.
        /// </summary>
        internal static YamlMappingNode FilterMappingNode(this YamlMappingNode node, params string[] keysToExclude)
        {
            var newNode = new YamlMappingNode();

            foreach (var childNode in node.Children)
            {
                if (!keysToExclude.Any(key => childNode.Key.ToString() == key))
                {
                    newNode.Add(childNode.Key, childNode.Value);
                }
            }

            return newNode;
        }

        /// <summary>
        /// Matches a scalar reference to an alias, whereas IsAliased matches the wrapping mapping.
        /// </summary>
        internal static bool IsAlias(this YamlNode node)
        {
            return node is YamlScalarNode && node.ToString().StartsWithOrdinal(AssetRepositoryConstants.AliasPrefix);
        }

        /// <summary>
        /// Every key must be present; a non-mapping node gives false, and an empty keys array gives
        /// true for any mapping.
        /// </summary>
        internal static bool IsMapContainingKeys(this YamlNode node, params string[] keys)
        {
            if (!node.IsObject())
            {
                return false;
            }

            var map = (YamlMappingNode)node;
            return keys.All(k => map.MapContainsKey(k));
        }

        /// <summary>
        /// One present key is enough; an empty keys array gives false.
        /// </summary>
        internal static bool IsMapContainingAnyMatchingKey(this YamlNode node, params string[] keys)
        {
            if (!node.IsObject())
            {
                return false;
            }

            var map = (YamlMappingNode)node;
            return keys.Any(k => map.MapContainsKey(k));
        }

        /// <summary>
        /// The mapping's keys must be exactly the first n entries of keys, where n is the mapping's
        /// key count. With keys [a, b, c], {a, b} passes, but {a, c} fails: only [a, b] is
        /// compared, the intersection holds one key, and 1 is not 2. Any mapping with more than
        /// three keys fails, and an empty mapping passes because 0 equals 0.
        /// </summary>
        internal static bool IsMapContainingOneOrMoreKeys(this YamlNode node, params string[] keys)
        {
            if (!node.IsObject())
            {
                return false;
            }

            var map = (YamlMappingNode)node;
            var mapKeys = map.Children.Keys.Select(k => k.ToString());
            var keysContained = mapKeys.Count();

            if (keysContained > keys.Length)
            {
                return false;
            }

            var keysFromValidKeys = keys.Take(keysContained);

            return mapKeys.Intersect(keysFromValidKeys).Count() == keysContained;
        }

        internal static bool IsObject(this YamlNode node)
        {
            return node is YamlMappingNode;
        }

        /// <summary>
        /// A mapping child that passes the filter is taken whole; otherwise only its validKeyName
        /// child is searched. From a sequence only the mappings passing the filter are taken, and
        /// scalar children are skipped.
        /// </summary>
        internal static IEnumerable<YamlMappingNode> GetMappingNodesPassingFilter(this YamlMappingNode attributes, string validKeyName, Func<YamlMappingNode, bool> filter)
        {
            var mappingNodes = new List<YamlMappingNode>();
            foreach (var childNode in attributes.Children)
            {
                switch (childNode.Value.NodeType)
                {
                    case YamlNodeType.Mapping:
                        var mappingNode = (YamlMappingNode)childNode.Value;
                        // A passing mapping is taken whole, and its validKeyName child is then not
                        // searched.
                        if (filter(mappingNode))
                        {
                            mappingNodes.Add(mappingNode);
                            break;
                        }
                        // For a failing mapping, only the validKeyName child is searched, one
                        // level deep: a mapping there is kept if it passes, a sequence contributes
                        // its passing mappings, and a scalar adds nothing.
                        if (mappingNode.MapContainsKey(validKeyName))
                        {
                            mappingNodes.AddRange(mappingNode[validKeyName].GetMappingNodesFromMappingNodesAndSequenceNodes(filter));
                        }
                        break;
                    case YamlNodeType.Sequence:
                        // Mappings inside a sequence are filtered but never searched under
                        // validKeyName.
                        mappingNodes.AddRange(((YamlSequenceNode)childNode.Value).GetMappingNodesFromSequence().Where(filter));
                        break;
                }
            }
            return mappingNodes;
        }

        /// <summary>
        /// Returns the node itself if it is a mapping, or the mappings GetMappingNodesFromSequence
        /// returns for a sequence, applying the filter only when one is given; a scalar yields an
        /// empty list.
        /// </summary>
        private static IEnumerable<YamlMappingNode> GetMappingNodesFromMappingNodesAndSequenceNodes(
            this YamlNode node,
            Func<YamlMappingNode, bool> filter = null)
        {
            var mappingNodes = new List<YamlMappingNode>();

            switch (node.NodeType)
            {
                case YamlNodeType.Mapping:
                    var mappingNode = (YamlMappingNode) node;

                    if (filter == null)
                    {
                        mappingNodes.Add(mappingNode);
                    }
                    else if (filter(mappingNode))
                    {
                        mappingNodes.Add(mappingNode);
                    }

                    break;
                case YamlNodeType.Sequence:
                    var nodesFromSequence = ((YamlSequenceNode)node).GetMappingNodesFromSequence();
                    mappingNodes.AddRange(filter != null ? nodesFromSequence.Where(filter) : nodesFromSequence);
                    break;
            }
            return mappingNodes;
        }

        /// <summary>
        /// Drops children whose values are scalars or sequences; the kept mapping values are reused
        /// in the new node.
        /// </summary>
        internal static YamlMappingNode GetMappingNodes(this YamlMappingNode node)
        {
            var newNode = new YamlMappingNode();

            foreach (var childNode in node.Children)
            {
                if (childNode.Value is YamlMappingNode)
                {
                    newNode.Children[childNode.Key] = childNode.Value;
                }
            }

            return newNode;
        }

        /// <summary>
        /// A sequence yields its scalar values through GetScalarValuesFromSequence, and a scalar
        /// yields its own text. A mapping is resolved to oids through SubSelectQueryHelper, but
        /// only when a query processor is given; anything else gives an empty array.
        /// </summary>
        internal static IEnumerable<string> GetScalarValuesFromNode(this YamlNode node, IProcessYamlQuery processYamlQuery = null)
        {
            if (node.IsArray())
            {
                return ((YamlSequenceNode)node).GetScalarValuesFromSequence();
            }

            if (node.IsScalar())
            {
                return new [] {(string)node};
            }

            // Without a processor a mapping value contributes nothing.
            if (processYamlQuery != null && node.IsObject())
            {
                return SubSelectQueryHelper.SelectOids(processYamlQuery, node);
            }

            return new string[0];
        }

        /// <summary>
        /// Makes three passes. YamlDotNet first writes the node as JSON-compatible YAML, then its
        /// untyped Deserializer reads that back into plain dictionaries and lists, and finally
        /// Newtonsoft.Json serialises those to JSON text for JObject.Parse.
        /// </summary>
        internal static JObject JObjectFromMappingNode(this YamlMappingNode node)
        {
            var serializer = new SerializerBuilder().JsonCompatible().Build();
            var json = serializer.Serialize(node);

            using (var sr = new StringReader(json))
            {
                var deserializer = new Deserializer();
                var yamlObject = deserializer.Deserialize(sr);

                var sb = new StringBuilder();
                using (var sw = new StringWriter(sb))
                {
                    var jsonSerializer = new JsonSerializer();
                    jsonSerializer.Serialize(sw, yamlObject);
                    var jsonText = sb.ToString();
                    return JObject.Parse(jsonText);
                }
            }
        }

        /// <summary>
        /// Both the find and the replace key must sit in the same mapping.
        /// </summary>
        internal static bool IsFindAndReplace(this YamlNode node)
        {
            return node.IsMapContainingKeys(AssetRepositoryConstants.FindKey, AssetRepositoryConstants.ReplaceKey);
        }

        /// <summary>
        /// Either the add key or the remove key is enough.
        /// </summary>
        internal static bool IsAddOrRemoveObject(this YamlNode node)
        {
            return node.IsMapContainingAnyMatchingKey(AssetRepositoryConstants.AddKey, AssetRepositoryConstants.RemoveKey);
        }

        /// <summary>
        /// The node must be a mapping, or the cast throws. Values under the add key go to
        /// valuesToAdd and values under the remove key go to valuesToRemove, each resolved by
        /// GetScalarValuesFromNode, so a scalar, a scalar sequence or, given a processor, a
        /// sub-select mapping all work. Other keys are ignored.
        /// </summary>
        internal static void ProcessAddOrRemoveObject(this YamlNode node, List<string> valuesToAdd, List<string> valuesToRemove, IProcessYamlQuery processYamlQuery)
        {
            var objectMapping = (YamlMappingNode)node;
            foreach (var map in objectMapping)
            {
                if (map.Key.ToString() == AssetRepositoryConstants.AddKey)
                {
                    valuesToAdd.AddRange(map.Value.GetScalarValuesFromNode(processYamlQuery));
                }
                else if (map.Key.ToString() == AssetRepositoryConstants.RemoveKey)
                {
                    valuesToRemove.AddRange(map.Value.GetScalarValuesFromNode(processYamlQuery));
                }
            }
        }

        /// <summary>
        /// Here add and remove appear as values, not keys. An entry whose value text equals the
        /// remove key sends its key to valuesToRemove, one equal to the add key sends it to
        /// valuesToAdd, and any other entry becomes its own one-entry mapping in
        /// typeSpecificUpdates. For example, with X mapped to the remove word and Y mapped to a
        /// mapping, X is removed and Y is passed on as a mapping holding only Y.
        /// </summary>
        internal static void ProcessObjectNodes(
            this YamlNode node,
            ICollection<YamlMappingNode> typeSpecificUpdates,
            ICollection<string> valuesToRemove,
            ICollection<string> valuesToAdd,
            IMetaModel metaModel,
            IServices services)
        {
            var objectMapping = (YamlMappingNode)node;

            foreach (var child in objectMapping.Children)
            {
                if (child.Value.ToString() == AssetRepositoryConstants.RemoveKey)
                {
                    valuesToRemove.Add(child.Key.ToString());
                }
                else if (child.Value.ToString() == AssetRepositoryConstants.AddKey)
                {
                    valuesToAdd.Add(child.Key.ToString());
                }
                else
                {
                    typeSpecificUpdates.Add(new YamlMappingNode(new[] {child}));
                }
            }
        }
    }
}
