/*
 * Executes one named operation on one asset described by a YAML command. The oid and the execute
 * node's op and args are read, and the args are flattened into a dictionary of strings. The asset
 * is retrieved with deleted assets included, and the operation is looked up as the asset type
 * token joined to the op name. Any exception becomes a failed CommandResult, an empty retrieval
 * gives AssetNotFound, and success reports the momentless Oid token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;
using YamlDotNet.Serialization;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProcessAssetOperationCommands
    {
        public static CommandResult Operate(IMetaModel metaModel, IServices services, YamlMappingNode updateCommand)
        {
            try
            {
                var oid = updateCommand.GetChildNodeString(AssetRepositoryConstants.AssetOidKey);
                var executeCommand = updateCommand.GetChildNode<YamlMappingNode>(AssetRepositoryConstants.AssetExecuteKey);
                var operationName = executeCommand.GetChildNodeString(AssetRepositoryConstants.OpKey);
                var argsNode = executeCommand.GetChildNode<YamlMappingNode>(AssetRepositoryConstants.ArgsKey);
                // The JSON-compatible serializer is used only by GetArgs, to turn non-scalar
                // argument values into text.
                var serializer = new SerializerBuilder().JsonCompatible().Build();
                var args = GetArgs(argsNode, serializer);

                // ConsiderDeleted lets deleted assets be found, so operations can act on them.
                var query = new Query2(Oid.FromToken(oid, metaModel)) { ConsiderDeleted = true };

                var result = services.Retrieve(query);
                // Zero available results short-circuits here, before GetOnlyAsset is called.
                if (result.TotalAvailable == 0)
                {
                    return CommandResult.AssetNotFound();
                }

                var asset = result.GetOnlyAsset();

                ExecuteOperation(asset, operationName, metaModel, services, args);
                
                return CommandResult.Succeeded(asset.Oid.Momentless.Token);
            }
            catch (Exception e)
            {
                return CommandResult.Failed(e);
            }
        }

        /// <summary>
        /// Converts a YAML tree into plain strings, lists and dictionaries the serializer can
        /// write. Mapping keys use the key node's ToString, and any other node kind becomes null.
        /// </summary>
        private static object ToPlain(YamlNode node)
        {
            if (node is YamlScalarNode scalarNode)
                return scalarNode.Value;
            else if (node is YamlSequenceNode sequenceNode)
                return sequenceNode.Children.Select(ToPlain).ToList();
            else if (node is YamlMappingNode mappingNode)
                return mappingNode.Children.ToDictionary(c => c.Key.ToString(), c => ToPlain(c.Value));
            else
                return null;
        }

        /// <summary>
        /// A null args node yields null args. Scalar values pass as their text, while sequences and
        /// mappings are serialized to JSON-style text.
        /// </summary>
        private static IDictionary GetArgs(YamlMappingNode argsNode, ISerializer serializer)
        {
            if (argsNode == null)
                return null;

            return argsNode.Children.ToDictionary(c => c.Key.ToString(), c => c.Value.IsScalar() ? c.Value.ToString() : serializer.Serialize(ToPlain(c.Value)));
        }

        private static void ExecuteOperation(IAsset asset, string operationName, IMetaModel metaModel, IServices services, IDictionary args)
        {
            // A type token Story and op Close would look up Story.Close.
            var operation = metaModel.GetOperation(asset.AssetType.Token + "." + operationName);
            operation.Execute(asset.Oid, services, args, "Executed through api/Assets");
        }
    }
}
