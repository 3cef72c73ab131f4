/*
 * Flattens a nested asset-create YAML mapping into one mapping keyed by alias, with one entry per
 * asset. Asset mappings nested inside sequences are projected recursively and given the parent's
 * alias as their context attribute. They are then dropped from the parent's attributes, so each
 * asset appears once at the top level with a link to its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk
{
    internal static class ProjectAssetCreateCommands
    {
        /// <summary>
        /// The assets list is shared and grows across the recursion. The top-level call passes none
        /// and gets back the whole flattened mapping, while the return values of the recursive
        /// calls are discarded.
        /// </summary>
        public static YamlMappingNode Project(YamlMappingNode attributes, IMetaModel metaModel, IServices services, string contextAliasOrOidToken = null, IList<AssetAlias> assets = null)
        {
            assets = assets ?? new List<AssetAlias>();
            var assetAlias = GetAssetAlias(attributes);

            if (contextAliasOrOidToken != null)
            { assetAlias.Attributes.Children[AssetRepositoryConstants.ContextOid] = contextAliasOrOidToken; }

            assets.Add(assetAlias);

            // The index is taken before children are processed, because the recursion appends
            // their entries after this one.
            var position = assets.Count - 1;
            
            ProcessChildren(assetAlias, metaModel, services, assets);
            
            UpdateAssetAlias(position, assetAlias, assets);

            // return attributes and reformat as Mapping Node
            return GetAssetAttributes(assets); ;
        }

        private static AssetAlias GetAssetAlias(YamlMappingNode attributesRoot)
        {
            string alias;
            YamlMappingNode attributes = attributesRoot;

            if (attributesRoot.IsAliased())
            {
                // An aliased root supplies its alias as its first key. An unaliased root gets a
                // generated alias so it can still be keyed and passed to children as their
                // context.
                alias = attributesRoot.Children.First().Key.ToString();
                
                attributes = attributesRoot.Children.First().Value as YamlMappingNode ?? throw new NullReferenceException("The supplied value was not a valid YamlMappingNode");
            }
            else
            {
                alias = YamlMappingNodeExtension.NewAutoAlias();
            }
            var type = attributes.Children[AssetRepositoryConstants.AssetTypeKey].ToString();

            return new AssetAlias { Alias = alias, Attributes = attributes};
        }

        private static void ProcessChildren(AssetAlias parentAssetAlias, IMetaModel metaModel, IServices services, IList<AssetAlias> assets)
        {
            var childSequenceOfMappings = parentAssetAlias.Attributes.GetSequenceNodesContainingMappingNodes();

            foreach (var child in childSequenceOfMappings)
            {
                // Each item is bound at run time through dynamic, so it has to be a
                // YamlMappingNode for the Project call to resolve.
                foreach (dynamic mappingFromSequence in child.Value)
                {
                    Project(mappingFromSequence, metaModel, services, parentAssetAlias.Alias, assets);
                }
            }
        }

        private static void UpdateAssetAlias(int position, AssetAlias assetAlias, IList<AssetAlias> assets)
        {
            // remove children, from current AssetAlias, that were changed to be Alias as a result of Project, they will be processed 
            var nonSequenceNodesAssetAlias = assetAlias.Attributes.GetScalarsAndSequencesOfScalarsAndMappingNodesPassingFilter(
                map => !map.MapContainsKey(AssetRepositoryConstants.AssetTypeKey));

            // update AssetAlias with delta attributes
            assetAlias.Attributes = nonSequenceNodesAssetAlias;
            assets[position] = assetAlias;
        }

        private static YamlMappingNode GetAssetAttributes(IEnumerable<AssetAlias> assets)
        {
            // ToDictionary throws ArgumentException when two assets share an alias, for example
            // when the same explicit alias is used twice in the input.
            var projectedAssetAliasDictionary = assets.ToDictionary(alias => alias.Alias);

            var pojectionNode = new YamlMappingNode();

            foreach (var assetAliasPaired in projectedAssetAliasDictionary)
            {
                pojectionNode.Children[assetAliasPaired.Key] = assetAliasPaired.Value.Attributes;
            }
            return pojectionNode;
        }
    }
}
