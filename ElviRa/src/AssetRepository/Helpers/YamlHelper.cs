/*
 * Helpers for YamlDotNet nodes used by the bulk command code. One path flattens the nodes of
 * projected commands into a single YAML sequence and saves it as text. Another turns YAML text
 * into indented JSON through an untyped YamlDotNet deserializer and Newtonsoft serializer. The
 * filtering helpers build new mapping or sequence nodes holding only the scalar entries, the
 * sequences whose items pass a predicate, and the mapping entries a caller's filter accepts.
 * GetYamlStream turns the loosely typed batch argument into a YamlStream and throws when it is
 * anything else.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;
using YamlDotNet.Serialization;

namespace ElviRa.AssetRepository.Helpers
{
    internal static class YamlHelper
    {
        /// <summary>
        /// The Conditional attribute removes calls from builds without the DEBUG symbol, so the
        /// stack trace is only added to the JSON in debug builds.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void AddStackTrace(JObject obj, Exception exception)
        {
            obj.Add(AssetRepositoryConstants.ErrorStackTraceKey, exception.StackTrace);
        }

        /// <summary>
        /// Each key/value pair of each command's node becomes its own one-entry mapping in a single
        /// top-level sequence. For example, commands holding 2 and 1 entries yield a sequence of 3
        /// single-key mappings.
        /// </summary>
        internal static string ConvertListOfYamlMappingNodesToYamlString(IEnumerable<ProjectedCommand> resolvedBatchActionsGroups)
        {
            var yaml = new YamlStream();
            var seq = new YamlSequenceNode();
            foreach (var commands in resolvedBatchActionsGroups)
            foreach (var children in commands.Node.Children)
            {
                var map = new YamlMappingNode(children);
                seq.Add(map);
            }

            var document = new YamlDocument(seq);
            yaml.Add(document);
            var stringBuilder = new StringBuilder();
            string myYamlString;
            using (TextWriter writer = new StringWriter(stringBuilder))
            {
                // Passing false means no anchors are assigned, so repeated nodes are written out
                // in full rather than as aliases.
                yaml.Save(writer, false);
                myYamlString = stringBuilder.ToString();
            }

            return myYamlString;
        }

        internal static string ConvertYamlStringToJsonString(string yamlString)
        {
            var json = new StringBuilder();
            var input = new StringReader(yamlString);
            var deserializer = new Deserializer();
            var deserialized = deserializer.Deserialize(input);

            var serializer = new JsonSerializer
            {
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
            using (var jsonStringWriter = new StringWriter(json))
            {
                serializer.Serialize(jsonStringWriter, deserialized);
                return json.ToString();
            }
        }

        /// <summary>
        /// A null argument also fails the type test and throws.
        /// </summary>
        internal static YamlStream GetYamlStream(object bulkCommands)
        {
            if (!(bulkCommands is YamlStream))
            {
                throw new ArgumentTypeException("The batch argument must be of type YamlStream", bulkCommands);
            }
            return (YamlStream)bulkCommands;
        }

        /// <summary>
        /// The result lists scalar entries first, then sequences of scalars, then the
        /// mapping-valued entries the filter accepts, in that order.
        /// </summary>
        internal static YamlMappingNode GetScalarsAndSequencesOfScalarsAndMappingNodesPassingFilter(this YamlMappingNode node, 
            Func<YamlMappingNode, bool> filter)
        {
            var returnNode = GetScalarsAndSequencesOfScalars(node);
            var mappingNodes = node.GetMappingNodes().Where(kv => filter((YamlMappingNode)kv.Value));
            foreach (var mappingNode in mappingNodes)
            {
                returnNode.Children.Add(mappingNode);
            }
            return returnNode;
        }

        private static YamlMappingNode GetScalarsAndSequencesOfScalars(YamlMappingNode node)
        {
            var scalarNodes = GetScalarNodes(node);
            var sequenceNodes = GetSequenceNodesContainingScalarNodes(node);
            foreach (var sequenceNode in sequenceNodes )
            {
                // The key is the string form of the original key, so it is added back as a new
                // scalar key.
                scalarNodes.Add(sequenceNode.Key, sequenceNode.Value);
            }

            return scalarNodes;
        }

        private static YamlMappingNode GetScalarNodes(YamlMappingNode attributes)
        {
            var simpleAttributes = new YamlMappingNode();
            foreach (var pair in attributes.Children.Where(c => c.Value is YamlScalarNode))
            {
                simpleAttributes.Add(pair.Key,pair.Value);
            }

            return simpleAttributes;
        }

        /// <summary>
        /// Gives a flat list: the direct scalar values first, then the scalar items from each
        /// sequence-valued entry. Sequences holding no scalars add nothing.
        /// </summary>
        internal static IEnumerable<string> GetScalarsAndScalarsFromSequences(this YamlMappingNode attributes)
        {
            var scalars = GetScalarNodes(attributes);
            var returnValues = new List<string>();
            returnValues.AddRange(scalars.Select(s => ((YamlScalarNode)s.Value)?.Value));
            returnValues.AddRange(attributes.Children.Where(c => c.Value is YamlSequenceNode)
                                            .SelectMany(s => GetScalarValuesFromSequence(((YamlSequenceNode)s.Value))));

            return returnValues;
        }

        internal static IDictionary<string, YamlSequenceNode> GetSequenceNodesContainingMappingNodes(this YamlMappingNode mappingNode)
        {
            return GetSequenceNodesContainingNodesPassingFilter(mappingNode,
                node => node is YamlMappingNode);
        }

        internal static IDictionary<string, YamlSequenceNode> GetSequenceNodesContainingScalarNodes(YamlMappingNode mappingNode)// do scalars
        {
            return GetSequenceNodesContainingNodesPassingFilter(mappingNode, 
                node => node is YamlScalarNode);
        }

        /// <summary>
        /// For each sequence-valued entry, builds a new sequence holding only the items that pass
        /// the filter. For example, [a, {x: 1}, b] with a scalar filter becomes [a, b]. Entries of
        /// any other type are skipped.
        /// </summary>
        internal static IDictionary<string, YamlSequenceNode> GetSequenceNodesContainingNodesPassingFilter(YamlMappingNode attributes, 
            Func<YamlNode, bool> filter)
        {
            var sequences = new Dictionary<string, YamlSequenceNode>();
            foreach (var pair in attributes.Children.Where(c => c.Value is YamlSequenceNode))
            {
                // It is not always guaranteed that the first node of the sequence node is valid
                // We assume, but don't guarantee that all members of the sequence will have
                // the same type based upon the metadata
                var seq = new YamlSequenceNode();
                foreach (YamlNode node in ((YamlSequenceNode)pair.Value))
                {
                    if (filter(node))
                    {
                        seq.Add(node);
                    }
                }

                // Don't add empty sequences (all nodes are filtered out)
                if (seq.Any())
                {
                    // Assigning through the indexer means two keys with the same string form keep
                    // only the later sequence.
                    sequences[pair.Key.ToString()] = seq;
                }
            }
            return sequences;
        }

        internal static bool IsEmptyArray(this YamlNode node)
        {
            // The type check runs first, so the cast is only made on sequence nodes.
            return node.IsArray() && ((YamlSequenceNode)node).IsEmpty();
        }

        internal static IEnumerable<string> GetScalarValuesFromSequence(this YamlSequenceNode sequence)
        {
            // Non-scalar items are dropped, and each scalar is turned into text through ToString.
            return sequence.Where(item => item.IsScalar()).Select(item => item.ToString());
        }


        internal static IEnumerable<YamlMappingNode> GetMappingNodesFromSequence(this YamlSequenceNode sequence)
        {
            return sequence.Where(item =>  item.IsObject()).Select(item => (YamlMappingNode) item);
        }

        internal static void CopyNodeIntoObject(YamlNode node, 
            YamlNode key, 
            YamlMappingNode targetNode)
        {
            targetNode.Add(key, node);
        }

        internal static void ProcessArrayNodeScalars(List<string> valuesToAdd, 
            KeyValuePair<YamlNode, YamlNode> kvp)
        {
            // The pair's value is cast directly, so a value that is not a sequence throws an
            // InvalidCastException. Values are appended after any already in the list.
            valuesToAdd.AddRange(YamlHelper.GetScalarValuesFromSequence((YamlSequenceNode)kvp.Value));
        }
    }
}
