/*
 * Projects one set of attribute update instructions onto every asset a query returns. Each
 * attribute command is first normalised once. Find-and-replace and empty-array commands are copied
 * as they are, an add-object command replaces the entry, and everything else becomes an add/remove
 * pair of scalar lists. The same normalised mapping is attached to every asset's update command.
 * Add entries whose mappings carry an asset type key also yield create commands for each asset,
 * with that asset as context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProjectAssetUpdateCommands
    {
                
        public static YamlMappingNode Project(string query, IProcessYamlQuery processYamlQuery, IServices services, IMetaModel metaModel, YamlMappingNode updateAttributes)
        {
            var assetUpdates = new YamlMappingNode();

            // Each command is normalised independently, and its result is stored under the same
            // key in assetUpdates.
            foreach (var commandPair in updateAttributes.Children)
            {
                var value = new YamlMappingNode();
                var commandNode = commandPair.Value;

                var addAttributes = new List<string>();
                var removeAttributes = new List<string>();
                var addObjects = new List<YamlMappingNode>();

                // These two checks run before classification, so such nodes pass through untouched
                // and skip the add/remove shaping.
                if (commandNode.IsFindAndReplace())
                {
                    YamlHelper.CopyNodeIntoObject(commandNode, commandPair.Key, assetUpdates);
                    continue;
                }

                if (YamlHelper.IsEmptyArray(commandNode))
                {
                    YamlHelper.CopyNodeIntoObject(commandNode, commandPair.Key, assetUpdates);
                    continue;
                }

                if (commandNode.IsAddOrRemoveObject())
                {
                    commandNode.ProcessAddOrRemoveObject(addAttributes, removeAttributes, processYamlQuery); ;
                }
                else if (commandNode.IsObject())
                {
                    commandNode.ProcessObjectNodes(addObjects, removeAttributes, addAttributes, metaModel, services);
                }
                else if (commandNode.IsArray())
                {
                    YamlHelper.ProcessArrayNodeScalars(addAttributes, commandPair);
                }
                else if (commandNode.IsScalar())
                {
                    addAttributes.Add(commandNode.ToString());
                }

                //this is an add empty, which we want as a 2x2, so overwrite the command with the addObject
                if (addObjects.Count > 0)
                {
                    // Only the first collected object is used.
                    assetUpdates.Children[commandPair.Key] = addObjects[0];
                    continue;
                }

                // A scalar command x becomes add: [x] and remove: [], and an array of scalars
                // fills add with each item.
                value.Children[(YamlNode)AssetRepositoryConstants.AddKey] = new YamlSequenceNode(addAttributes.Select(v => new YamlScalarNode(v)));
                value.Children[(YamlNode)AssetRepositoryConstants.RemoveKey] = new YamlSequenceNode(removeAttributes.Select(v => new YamlScalarNode(v)));
                assetUpdates.Children[commandPair.Key] = value;
            }
            //handle any add objects
            var subselects = updateAttributes.GetMappingNodesPassingFilter(AssetRepositoryConstants.AddKey, map => map.MapContainsKey(AssetRepositoryConstants.AssetTypeKey)).ToList();

            var result = new YamlMappingNode();
            var assets = processYamlQuery.Retrieve(query);
            foreach (var assetObject in assets)
            {
                var asset = assetObject as Asset;
                // assetUpdates is the same node instance in every asset's command.
                var assetUpdate = new YamlMappingNode
                {
                    { AssetRepositoryConstants.AssetOidKey, asset.Oid.Momentless.Token },
                    { AssetRepositoryConstants.AssetUpdateKey, assetUpdates }
                };
                var alias = AssetRepositoryConstants.AliasPrefix + Guid.NewGuid().ToString();
                result.Add(alias, assetUpdate);

                foreach (var subselect in subselects)
                {
                    // The asset's full Oid token, not its Momentless token, is passed as the
                    // context for each created child.
                    var temp = ProjectAssetCreateCommands.Project(subselect, metaModel, services, asset.Oid.Token, null);
                    foreach (var child in temp.Children)
                    {
                        // Create-command keys are merged into the result, and a repeated key
                        // overwrites the earlier entry.
                        result.Children[child.Key] = child.Value;
                    }
                }
            }
            return result;
        }

    }
}
