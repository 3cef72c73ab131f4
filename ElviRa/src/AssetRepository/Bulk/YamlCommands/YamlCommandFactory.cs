/*
 * Picks the command class for one aliased YAML entry and resolves it from the service locator. The
 * entry's content is checked against config, update, operation, query and create, in that order,
 * and anything unmatched is handled as a query.
 */
extern alias V1Contract;

using ElviRa.ServiceLocator;
using YamlDotNet.RepresentationModel;
using ElviRa.AssetRepository.Helpers;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class YamlCommandFactory : IYamlCommandFactory
    {
        private readonly IResolver _serviceLocator;

        public YamlCommandFactory(IResolver serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        public IYamlCommand GetYamlCommand(YamlMappingNode aliasedNode)
        {
            // QueryCommand is resolved first as the default, so an entry that matches none of the
            // checks below still gets a command.
            IYamlCommand command = _serviceLocator.Resolve<QueryCommand>();
            YamlMappingNode node = aliasedNode.GetAliasedNodeContent();
            // The order of these checks decides the command when content matches more than one
            // kind. Config wins over everything else.
            if (node.IsConfig())
            {
                command = _serviceLocator.Resolve<ConfigCommand>();
            }
            else if (node.IsUpdateCommand())
            {
                command = _serviceLocator.Resolve<UpdateCommand>();
            }
            else if (node.IsOperationCommand())
            {
                command = _serviceLocator.Resolve<OperationCommand>();
            }
            else if (node.IsQuery())
            {
                command = _serviceLocator.Resolve<QueryCommand>();
            }
            else if (node.IsCreateCommand())
            {
                command = _serviceLocator.Resolve<CreateCommand>();
            }

            return command;
        }
    }
}
