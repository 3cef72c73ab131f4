namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public partial class AliasedCommand: IYamlCommand
    {
    }
}
