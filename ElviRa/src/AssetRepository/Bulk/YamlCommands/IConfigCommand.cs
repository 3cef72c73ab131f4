/*
 * Exposes a settable flag for whether results include oid tokens.
 */
namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public interface IConfigCommand
    {
        bool IncludeOidTokens { get; set; }
    }
}
