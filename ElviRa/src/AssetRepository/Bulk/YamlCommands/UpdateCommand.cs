/*
 * Applies bulk update commands to assets. Handle takes one aliased command and runs it in one of
 * two ways. An entry that is already an update projection is passed straight to the shared
 * HandleNode callback. Any other entry is first expanded through ProjectAssetUpdateCommands, and
 * each result goes through the callback. Every update is done by
 * ProcessAssetUpdateCommands.Update, and the callback adds successful results to UpdatedOidTokens.
 */
extern alias V1Contract;

using System;
using System.Collections;
using System.Collections.Generic;
using V1Contract::ElviRa;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class UpdateCommand : IYamlCommand
    {
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IProcessYamlQuery _processYamlQuery;

        public UpdateCommand(IMetaModel metaModel, IServices services, IProcessYamlQuery processYamlQuery)
        {
            _processYamlQuery = processYamlQuery;
            _metaModel = metaModel;
            _services = services;
        }

        /// <summary>
        /// An already projected update is handled once. Otherwise the query is expanded into one
        /// update per matched asset, and errors report that per-asset node.
        /// </summary>
        public void Handle(Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
            YamlMappingNode aliasedContent = node.GetAliasedNodeContent();
            if (aliasedContent.IsUpdateProjection())
            {
                HandleNode(HandleAssetUpdate, aliasedContent, (IList)resultTracking.UpdatedOidTokens, false);
            }
            else
            {
                // Expansion runs the query now, so it sees assets as they are at this point in the
                // batch.
                YamlMappingNode nodeFromQuery = ProjectAssetUpdates(aliasedContent, aliasDict);
                {
                    foreach (KeyValuePair<YamlNode, YamlNode> kvp in nodeFromQuery)
                    {
                        // Each expanded pair becomes its own one-key mapping, so a failure in one
                        // asset's update does not stop the rest.
                        YamlMappingNode mapNode = new YamlMappingNode(new[] {kvp});
                        // Expanded entries may or may not carry an alias key, so the alias is
                        // removed only when present.
                        YamlMappingNode nodeToHandle = mapNode.IsAliased() ? mapNode.GetAliasedNodeContent() : mapNode;
                        HandleNode(HandleAssetUpdate, nodeToHandle, (IList)resultTracking.UpdatedOidTokens, true);
                    }
                }
            }
        }

        private CommandResult HandleAssetUpdate(YamlMappingNode node)
        {
            // The callback reads Success on the result: true adds it to the results, false records
            // a failure, and null does neither.
            return ProcessAssetUpdateCommands.Update(_metaModel, _services, node);
        }

        private YamlMappingNode ProjectAssetUpdates(YamlMappingNode node, AliasDict aliasDict)
        {
            // The alias dictionary comes from the caller on each call and is not stored in this
            // class.
            string queryBody = node.GetQueryBody(aliasDict);
            YamlMappingNode updateNode = node.GetChildNode<YamlMappingNode>(AssetRepositoryConstants.AssetUpdateKey);

            return ProjectAssetUpdateCommands.Project(queryBody, _processYamlQuery, _services, _metaModel, updateNode);
        }
    }
}
