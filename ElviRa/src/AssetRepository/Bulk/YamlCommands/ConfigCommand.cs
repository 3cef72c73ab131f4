using System;
using System.Collections;
using ElviRa.AssetRepository.Helpers;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public partial class ConfigCommand : IYamlCommand, IConfigCommand
    {
        public ConfigCommand()
        {
            // OID tokens are included in results unless a config turns them off.
            IncludeOidTokens = true;
        }

        public bool IncludeOidTokens { get; set; }

        /// <summary>
        /// ProjectedCommand reads the config options when it meets the entry, so there is nothing
        /// left to run here.
        /// </summary>
        public void Handle(Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
        }
    }
}
