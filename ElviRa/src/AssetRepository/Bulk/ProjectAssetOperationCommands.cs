/*
 * Expands a query into one execute command per matching asset, in the shape Operate reads: an oid
 * key plus an execute mapping holding op and args. Args are resolved once, before the loop, and
 * the same args node is placed in every command. Each command is stored under a fresh alias, so
 * entries never collide.
 */
using System;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProjectAssetOperationCommands
    {
        public static YamlMappingNode Project(string query, IProcessYamlQuery processYamlQuery, string executeOperation, YamlNode argsNode)
        {
            var result = new YamlMappingNode();
            var assets = processYamlQuery.Retrieve(query);
            var args = ResolveArgs(processYamlQuery, argsNode);

            // The result has one entry per retrieved asset, so an empty query gives an empty
            // mapping.
            foreach (var assetObject in assets)
            {
                var asset = assetObject as Asset;                
                var assetExecute = new YamlMappingNode
                {
                    { AssetRepositoryConstants.OpKey, executeOperation },
                    { AssetRepositoryConstants.ArgsKey, args }
                };
                var assetExecution = new YamlMappingNode
                {
                    { new YamlScalarNode(AssetRepositoryConstants.AssetOidKey), new YamlScalarNode(asset.Oid.Momentless.Token) },
                    { new YamlScalarNode(AssetRepositoryConstants.AssetExecuteKey), assetExecute }
                };
                // A new GUID per asset keeps the alias keys unique within the result mapping.
                var alias = AssetRepositoryConstants.AliasPrefix + Guid.NewGuid().ToString();
                result.Add(new YamlScalarNode(alias), assetExecution);
            }
            return result;
        }

        /// <summary>
        /// Mapping-valued args are treated as sub-selects and replaced by the first oid they
        /// select, and First throws when nothing is selected. Other values are copied as they are.
        /// A non-mapping or null args node gives an empty mapping.
        /// </summary>
        private static YamlNode ResolveArgs(IProcessYamlQuery processYamlQuery, YamlNode args)
        {
            // for now, args only support one level. There needs to be a more extensible way to
            // parse these as more args are defined
            var result = new YamlMappingNode();
            if (args is YamlMappingNode)
            {
                var argsMap = args as YamlMappingNode;
                foreach (var arg in argsMap.Children)
                {
                    YamlNode argValue;
                    if (arg.Value is YamlMappingNode)
                    {
                        var oids = SubSelectQueryHelper.SelectOids(processYamlQuery, arg.Value);
                        argValue = new YamlScalarNode(oids.First());
                    }
                    else
                    {
                        argValue = arg.Value;

                    }
                    result.Add(arg.Key, argValue);                    
                }
            }
            return result;
        }
    }
}
