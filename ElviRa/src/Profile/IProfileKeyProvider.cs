/*
 * Supplies a profile key and whether it has significance.
 */
namespace ElviRa.Profile
{
    public interface IProfileKeyProvider
    {
        bool HasSignificance { get; }
        string ProfileKey { get; }
    }
}
