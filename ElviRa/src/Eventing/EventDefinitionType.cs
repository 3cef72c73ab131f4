/*
 * Kinds of event definition: attribute, asset and operation events.
 */
namespace ElviRa.Eventing
{
    public enum EventDefinitionType
    {
        AttributeAdded,
        AttributeRemoved,
        AttributeChanged,
        AssetChanged,
        AssetCreated,
        OperationExecuted
    }
}
