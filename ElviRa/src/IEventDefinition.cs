/*
 * Describes an event definition: its asset type, name, token, kind, display name, and short and
 * long messages.
 */
using ElviRa.Eventing;

namespace ElviRa
{
    public interface IEventDefinition
    {
        IAssetType AssetType { get; }
        string Name { get; }
        string Token { get; }
        EventDefinitionType Type { get; }
        string DisplayName { get; }
        string ShortMessage { get; }
        string LongMessage { get; }
    }
}
