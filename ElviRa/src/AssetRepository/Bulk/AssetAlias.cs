/*
 * Holds an alias name together with the YAML mapping of its attributes.
 */
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk
{
    internal struct AssetAlias
    {
        public string Alias;
        public YamlMappingNode Attributes;
    }
}
