/*
 * Turns one parsed YAML bulk command into a map whose keys are aliases, then runs each aliased
 * entry through the command that matches it. Project must be called first, because Node is null
 * until then and both TotalOperations and ProcessCommands read it. Update, operation and create
 * commands are expanded by their project helpers. A plain query, or any node that matches no other
 * kind, is wrapped under a fresh alias. ProcessCommands collects successes into the shared
 * ResultTracking, failures into a JSON list, and the last config command into ConfigCommand. The
 * Get methods then read these results.
 */
extern alias V1Contract;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using V1Contract::ElviRa;
using ElviRa.AssetRepository.Helpers;
using ElviRa.EventTracing;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class ProjectedCommand
    {
        private readonly IProcessYamlQuery _processYamlQuery;
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IYamlCommandFactory _yamlCommandFactory;

        /// <summary>
        /// Set by Project. ProjectAssetUpdates, ProjectAssetOperations and
        /// ReplaceAliasReferencesInArgs read it there, and ProcessCommands passes it to each
        /// command.
        /// </summary>
        private AliasDict _aliasDict;

        /// <summary>
        /// This count includes keys that ProcessCommands skips because they are not aliases.
        /// </summary>
        public int TotalOperations
        {
            get
            {
                return Node.Children.Count;
            }
        }

        public YamlMappingNode Node { get; private set; }
        public IConfigCommand ConfigCommand { get; private set; }

        private readonly ResultTracking _resultTracking = new ResultTracking();
        /// <summary>
        /// Holds one entry for each failed node. It is never cleared, so calling ProcessCommands
        /// again appends to it.
        /// </summary>
        private readonly IList<JObject> _failedCommands = new List<JObject>();

        public ProjectedCommand(IProcessYamlQuery processYamlQuery, IMetaModel metaModel, IServices services, IYamlCommandFactory yamlCommandFactory)
        {
            _yamlCommandFactory = yamlCommandFactory;
            _services = services;
            _metaModel = metaModel;
            _processYamlQuery = processYamlQuery;
        }

        public void Project(YamlMappingNode node, AliasDict aliasDict)
        {
            _aliasDict = aliasDict;

            // The checks run in this order, so a node that matches more than one kind is projected
            // as the first kind it matches.
            if (node.IsConfig())
            {
                Node = node.CreateAliasedNode();
            }
            else if (node.IsUpdateCommand())
            {
                Node = ProjectAssetUpdates(node);
            }
            else if (node.IsOperationCommand())
            {
                Node = ProjectAssetOperations(node);
            }
            else if (node.IsQuery())
            {
                Node = ProjectQuery(node);
            }
            else if (node.IsCreateCommand())
            {
                Node = ProjectAssetCreates(node);
            }
            else if (node.IsAliased())
            {
                // A node that is already aliased is used as it is, with no copy.
                Node = node;
            }
            else
            {
                // An unrecognised node is treated as a query and given a generated alias.
                Node = ProjectQuery(node);
            }
        }

        /// <summary>
        /// Every alias-keyed entry gets its own BeginItem/EndItem pair and a progress message.
        /// Entries are handled one at a time, in the order of Node's children.
        /// </summary>
        public void ProcessCommands(ListProcessingProgressEstimator listProcessingProgressEstimator, int sourceCommandIndex, Action<ListProcessingItemProgress> publishMessage)
        {
            Node.Children.ForEach((kvp) =>
            {
                // Only alias keys are commands. Any other key is skipped without progress
                // reporting, tracing or a result.
                if (!kvp.Key.IsAlias())
                {
                    return;
                }

                listProcessingProgressEstimator.BeginItem();

                // Each entry is wrapped as a one-pair map, so the factory and the command see
                // exactly one aliased command.
                YamlMappingNode aliasedNode = new YamlMappingNode(new[] {kvp});
                IYamlCommand command = _yamlCommandFactory.GetYamlCommand(aliasedNode);
                // This callback is handed to each command. It runs handleNodeFunc on mapNode and
                // puts a successful result into targetList, wrapped with its metadata when any
                // exists. A failure is added to _failedCommands together with sourceCommandIndex.
                Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> handleNode =
                    ((handleNodeFunc, mapNode, targetList, useMapNodeOnError) =>
                    {
                        CommandResult handleNodeResult = handleNodeFunc(mapNode);
                        if (handleNodeResult.Success == true)
                        {
                            if (handleNodeResult.ResultMetaData != null)
                            {
                                MetaResultForProjection result = new MetaResultForProjection()
                                {
                                    resultItems = handleNodeResult.Result,
                                    resultMetaData = handleNodeResult.ResultMetaData
                                };
                                targetList.Add(result);
                            }
                            else
                            {
                                targetList.Add(handleNodeResult.Result);
                            }
                        }
                        else if (handleNodeResult.Success == false)
                        {
                            // With useMapNodeOnError true, the failure output is built from
                            // mapNode under a new alias. Otherwise it uses the whole aliased
                            // entry, so the original alias key is kept.
                            YamlMappingNode node = useMapNodeOnError ? mapNode.CreateAliasedNode() : aliasedNode;
                            _failedCommands.Add(YamlCommandResultHelper.CreateFailedCommandOutputNode(node, sourceCommandIndex, handleNodeResult.Exception));
                        }
                    });


                // The exact type is compared, so a config command is never handled. It only sets
                // options, and a later config entry replaces an earlier one.
                if (command.GetType() == typeof(ConfigCommand))
                {
                    ConfigCommand config = (ConfigCommand)command;
                    // The counts-only option defaults to false, so oid tokens are included unless
                    // counts-only is set to true.
                    config.IncludeOidTokens = !aliasedNode.GetConfigOptionBoolean(AssetRepositoryConstants.CountsOnly, false);
                    ConfigCommand = config;
                }
                else
                {
                    command.Handle(handleNode, aliasedNode, _aliasDict, _resultTracking);
                }

                // Tracing runs after the command, whether it succeeded or failed.
                TraceCommand(command, aliasedNode);

                ListProcessingItemProgress progress = listProcessingProgressEstimator.EndItem();
                publishMessage(progress);
            });
        }

        private YamlMappingNode ProjectAssetUpdates(YamlMappingNode node)
        {
            string queryBody = node.GetQueryBody(_aliasDict);
            YamlMappingNode updateNode = node.GetChildNode<YamlMappingNode>(AssetRepositoryConstants.AssetUpdateKey);

            return ProjectAssetUpdateCommands.Project(queryBody, _processYamlQuery, _services, _metaModel, updateNode);
        }

        private YamlMappingNode ProjectAssetOperations(YamlMappingNode node)
        {
            string queryBody = node.GetQueryBody(_aliasDict);
            string operationName;
            YamlNode opArg = node.GetChildNode<YamlNode>(AssetRepositoryConstants.AssetExecuteKey);
            YamlSequenceNode argsNodes = new YamlSequenceNode();

            // The execute value is either a map holding the op key together with args or list, or
            // a plain operation name.
            if (opArg.IsMapContainingOneOrMoreKeys(AssetRepositoryConstants.OpKey, AssetRepositoryConstants.ArgsKey) ||
                opArg.IsMapContainingOneOrMoreKeys(AssetRepositoryConstants.OpKey, AssetRepositoryConstants.ListKey)
                )
            {
                YamlMappingNode mapNode = opArg as YamlMappingNode;
                operationName = mapNode.GetChildNodeString(AssetRepositoryConstants.OpKey);
                if (mapNode.MapContainsKey(AssetRepositoryConstants.ArgsKey))
                {
                    // With args, the operation is projected once, using that single argument map.
                    argsNodes.Add(mapNode.GetChildNode<YamlNode>(AssetRepositoryConstants.ArgsKey));
                }
                else if (mapNode.MapContainsKey(AssetRepositoryConstants.ListKey))
                {
                    // With list, each element of the sequence becomes its own projection of the
                    // same operation.
                    argsNodes = ((YamlMappingNode)opArg).GetChildNode<YamlSequenceNode>(AssetRepositoryConstants.ListKey);
                }
                else
                {
                    // A map that has only the op key gets one projection with no arguments.
                    argsNodes.Add(null);
                }
            }
            else
            {
                operationName = node.GetChildNodeString(AssetRepositoryConstants.AssetExecuteKey);
                argsNodes.Add(null);
            }

            List<YamlMappingNode> projectedNodes = new List<YamlMappingNode>();
            // Alias references are replaced in each argument map before it is projected.
            foreach (YamlNode opargsNode in argsNodes)
            {
                ReplaceAliasReferencesInArgs(opargsNode);
                projectedNodes.Add(ProjectAssetOperationCommands.Project(queryBody, _processYamlQuery, operationName, opargsNode));
            }
            YamlMappingNode projectedNode = new YamlMappingNode();
            // All per-argument projections are merged into one map. Each projection keeps its own
            // keys, so each one runs as a separate aliased command.
            foreach (YamlMappingNode pn in projectedNodes)
            {
                foreach (KeyValuePair<YamlNode, YamlNode> kvp in pn)
                {
                    projectedNode.Add(kvp.Key, kvp.Value);
                }
            }
            return projectedNode;
        }

        private void ReplaceAliasReferencesInArgs(YamlNode args)
        {
            // Only map arguments are rewritten, and only when at least one alias is known. Null,
            // scalar and sequence arguments pass through unchanged.
            if (args!= null && args is YamlMappingNode && _aliasDict != null && _aliasDict.Count > 0)
            {
                YamlMappingNode argsMapNode = args as YamlMappingNode;

                // The keys are copied first because the loop assigns to Children, which cannot
                // change while its own key collection is being enumerated.
                foreach (YamlNode key in argsMapNode.Children.Keys.ToArray())
                {
                    YamlNode value = argsMapNode.Children[key];
                    if (value is YamlScalarNode)
                    {
                        string valueString = value.ToString();
                        foreach(KeyValuePair<string,string> aliasref in _aliasDict)
                        {
                            // This is a plain substring replace, applied in dictionary order. For
                            // example, with {"A1" → "Story:1005"}, the value "A1" becomes
                            // "Story:1005".
                            valueString = valueString.Replace(aliasref.Key, aliasref.Value);
                        }
                        // The string is converted back to a scalar node for the same key, so any
                        // non-string scalar value is stored as its text.
                        argsMapNode.Children[key] = valueString;
                    }
                }
            }
        }

        private void TraceCommand(IYamlCommand command, YamlMappingNode node)
        {
            if (!(command is QueryCommand))
            {
                // Queries are not traced. Creates are logged under "v1.bulk.create", and every
                // other command under "v1.bulk".
                string commandTypeSuffix = (command is CreateCommand) ? ".create" : string.Empty;
                string eventKey = "v1.bulk" + commandTypeSuffix;
                TraceYamlMappingNode(node, eventKey);
            }
        }

        private void TraceYamlMappingNode(YamlMappingNode node, string prefix)
        {
            IDictionary<YamlNode, YamlNode> nodeChildren = node.Children;
            foreach (KeyValuePair<YamlNode, YamlNode> child in nodeChildren)
            {
                if (child.Value is YamlScalarNode)
                {
                    YamlScalarNode scalarNode = (YamlScalarNode)child.Value;
                    // Only the AssetType key records its actual value, under its own sub-key.
                    // Other non-empty scalars record just the key name under the prefix.
                    if (child.Key.ToString() == "AssetType")
                    {
                        TelemetryTransactionTrace.AddContext($"{prefix}.{child.Key}", child.Value.ToString());
                    }
                    else if (!string.IsNullOrEmpty(scalarNode.Value))
                    {
                        TelemetryTransactionTrace.AddContext(prefix, child.Key);
                    }
                }
                else if (child.Value is YamlSequenceNode)
                {
                    YamlSequenceNode nodeSequence = (YamlSequenceNode)child.Value;
                    if (nodeSequence.Children.Count > 0)
                    {
                        // A non-empty sequence records its key name. An empty sequence records
                        // nothing.
                        TelemetryTransactionTrace.AddContext(prefix, child.Key);
                    }
                }
                else if (child.Value is YamlMappingNode)
                {
                    // Nested maps recurse with the key appended, so a Name field under an update
                    // map is logged under "<prefix>.update".
                    TraceYamlMappingNode((YamlMappingNode)child.Value, $"{prefix}.{child.Key}");
                }
            }
        }

        private YamlMappingNode ProjectQuery(YamlNode query)
        {
            // A new GUID goes into each alias name, so two queries projected in the same batch
            // never share a key.
            string aliasName = AssetRepositoryConstants.AliasPrefix + Guid.NewGuid().ToString();
            YamlMappingNode node = new YamlMappingNode
            {
                {new YamlScalarNode(aliasName), query}
            };
            return node;
        }

        private YamlMappingNode ProjectAssetCreates(YamlMappingNode node)
        {
            return ProjectAssetCreateCommands.Project(node, _metaModel, _services, null, null);
        }

        public IList<string> GetCreateCommandResults()
        {
            return _resultTracking.CreatedOidTokens;
        }

        public IList<string> GetUpdateCommandResults()
        {
            return _resultTracking.UpdatedOidTokens;
        }

        public IList<string> GetOperationCommandResults()
        {
            return _resultTracking.OperatedOnOidTokens;
        }

        public IList<MetaResultForProjection> GetResultsFromQueryCommands()
        {
            return _resultTracking.QueryResultItems;
        }

        public IList<JObject> GetFailedCommands()
        {
            return _failedCommands;
        }
    }
}
