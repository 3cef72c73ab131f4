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
    }
}
