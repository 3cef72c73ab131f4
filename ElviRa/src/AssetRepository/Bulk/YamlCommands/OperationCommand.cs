using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class OperationCommand : IYamlCommand
    {
        #region fields
        private IList<string> _operatedOnOidTokens;
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IProcessYamlQuery _processYamlQuery;
        private readonly IPublishInternalMessages _messenger;
        private readonly ListProcessingProgressEstimator _listProcessingProgressEstimator;

        #endregion

        #region c'tor

        public OperationCommand(IMetaModel metaModel, IServices services, IProcessYamlQuery processYamlQuery, IPublishInternalMessages messenger)
        {
            _metaModel = metaModel;
            _services = services;
            _processYamlQuery = processYamlQuery;
            _messenger = messenger;
            _listProcessingProgressEstimator = new ListProcessingProgressEstimator();
            _operatedOnOidTokens = new List<string>();
        }

        #endregion

        #region IYamlCommand Members
        public void Handle(Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
            // Works on the alias-resolved content, so an aliased command is handled like a plain
            // one.
            var queryNode = node.GetAliasedNodeContent();
            if (queryNode.IsOperationProjection())
            {
                // Here we defer the node's handling to the HandleAssetOperation method below.  
                // queryNode is the single operation and HandleAssetOperation will carry out the operation defined by the node.
                HandleNode(HandleAssetOperation, queryNode, (IList)resultTracking.OperatedOnOidTokens, false);
            }
            else
            {
                //query returned multiple assets
                //Here we split up the query into separate sets of assets that have unique queries.  Instead of carrying out the operation first 
                //a select query will be run inside of ExecuteOperation method to store the oid tokens of assets returned for each one of the split up queries, 
                //then the handle node logic will be carried out for each one of branched off oid tokens.
                var branchOidTokenNodes = ProjectAssetOperations(queryNode, aliasDict);
                
                //for every individual query split off defer
                foreach (var assetOidTokenNode in branchOidTokenNodes)
                {
                    //Turn key value pair into a new YamlMappingNode on the fly
                    var yamlMapping = new YamlMappingNode(assetOidTokenNode);
                    var normalizedMapping = yamlMapping.IsAliased()
                        ? yamlMapping.GetAliasedNodeContent()
                        : yamlMapping;
                    // Split operations pass true where a single projection passes false, so the
                    // handler can tell a branch of a multi-asset query from a direct command.
                    HandleNode(HandleAssetOperation, normalizedMapping, (IList)resultTracking.OperatedOnOidTokens, true);
                }
            }
        }
        #endregion

        #region Methods
        CommandResult HandleAssetOperation(YamlMappingNode node)
        {
            return ProcessAssetOperationCommands.Operate(_metaModel, _services, node);
        }

        /// <summary>
        /// Turns one query-based operation into a mapping with one entry for each target/argument
        /// pair. The op may be a plain name, an op with one args value, or an op with a list of
        /// argument sets.
        /// </summary>
        YamlMappingNode ProjectAssetOperations(YamlMappingNode node, AliasDict aliasDict)
        {
            var queryBodyNode = node.GetQueryBody(aliasDict);
            string operationName;

            //Each query can have multiple asset execute statements
            //ex:
            //Assets: Defect:5678;

            var assetExecuteValue = node.GetChildNode<YamlNode>(AssetRepositoryConstants.AssetExecuteKey);
            var argsOrList = new YamlSequenceNode();
            if (assetExecuteValue.IsMapContainingOneOrMoreKeys(AssetRepositoryConstants.OpKey, AssetRepositoryConstants.ArgsKey) || assetExecuteValue.IsMapContainingOneOrMoreKeys(AssetRepositoryConstants.OpKey, AssetRepositoryConstants.ListKey))
            {
                var assetExecuteMapValue = assetExecuteValue as YamlMappingNode;

                operationName = assetExecuteMapValue.GetChildNodeString(AssetRepositoryConstants.OpKey);
                if (assetExecuteMapValue.MapContainsKey(AssetRepositoryConstants.ArgsKey))
                    argsOrList.Add(assetExecuteMapValue.GetChildNode<YamlNode>(AssetRepositoryConstants.ArgsKey));
                else if (assetExecuteMapValue.MapContainsKey(AssetRepositoryConstants.ListKey))
                    argsOrList = assetExecuteMapValue.GetChildNode<YamlSequenceNode>(AssetRepositoryConstants.ListKey);
                else
                    argsOrList.Add(null);
            }
            else
            {
                operationName = node.GetChildNodeString(AssetRepositoryConstants.AssetExecuteKey);
                // Some operations can have NO arguments, so we can 
                argsOrList.Add(null);
            }

            //There may be multiple targets when the bulk query returns multiple targets.
            //Support for Yaml Multi Document queries
            var assetsOidToken = new List<YamlMappingNode>();
            foreach (var arg in argsOrList)
            {
                ReplaceAliasReferencesInArgs(arg, aliasDict);

                assetsOidToken.Add(
                    ProjectAssetOperationCommands.Project(queryBodyNode, _processYamlQuery
                    , operationName, arg));
            }

            var projectedOperationNode = new YamlMappingNode();
            // Merges every projection into one mapping. A key already present makes Add throw.
            foreach (var op in assetsOidToken)
            {
                foreach (var node1 in op)
                {
                    projectedOperationNode.Add(node1.Key, node1.Value);
                }
            }

            return projectedOperationNode;
        }

        /// <summary>
        /// Replaces each alias key by its value as a plain substring, but only in scalar values at
        /// the top level of a mapping argument; nested nodes are left as they are.
        /// </summary>
        void ReplaceAliasReferencesInArgs(YamlNode args, AliasDict aliasDict)
        {
            if (args != null && args is YamlMappingNode && aliasDict != null && aliasDict.Count > 0)
            {
                var argsMapNode = args as YamlMappingNode;
                // Copies the keys first because the values are reassigned while the loop runs.
                foreach (var childKey in argsMapNode.Children.Keys.ToArray())
                {
                    var childNode = argsMapNode.Children[childKey];
                    if(childNode is YamlScalarNode) {
                        var argsString = childNode.ToString();
                        foreach(var alias in aliasDict) {
                            argsString = argsString.Replace(alias.Key, alias.Value);
                        }
                        argsMapNode.Children[childKey] = argsString;
                    }
                }
            }
        }

        #endregion
    }
}
