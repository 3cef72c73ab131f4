/*
 * Configuration leaf pairing a string key with a typed value.
 */
namespace ElviRa.Models.Configuration
{
    public interface IConfigLeaf<T>
    {
        string Key { get; }
        T Value { get; }
    }
}
