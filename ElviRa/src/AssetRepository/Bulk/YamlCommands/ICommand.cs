/*
 * Contracts for YAML bulk commands: a factory picks a command for a mapping node, and that command
 * handles the node. It is given a node-handling callback, the alias dictionary and the result
 * tracking.
 */
using System;
using System.Collections;
using ElviRa.AssetRepository.Helpers;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public interface IYamlCommand
    {
        void Handle(
            Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode,
            YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking);
    }

    public interface IYamlCommandFactory
    {
        IYamlCommand GetYamlCommand(YamlMappingNode node);
    }
}
