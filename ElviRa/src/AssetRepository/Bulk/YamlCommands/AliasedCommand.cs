using System;
using System.Collections;
using ElviRa.AssetRepository.Helpers;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public partial class AliasedCommand: IYamlCommand
    {
        /// <summary>
        /// An aliased entry whose content is no command of its own leaves nothing to run: it adds
        /// neither a result nor a failure.
        /// </summary>
        public void Handle(Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
        }
    }
}
