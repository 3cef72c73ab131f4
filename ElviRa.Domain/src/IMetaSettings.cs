/*
 * Exposes a current version, typed only as object.
 */
namespace ElviRa.Domain
{
    public interface IMetaSettings
    {
        object CurrentVersion { get; }
    }
}
