/*
 * Builds a meta event from an event entry; ChangeVerb names kinds of value change.
 */
using ElviRa.Eventing;

namespace ElviRa.EventStore.MetaStream
{
    public enum ChangeVerb
    {
        Set,
        Added,
        Removed,
        SetLongValue
    }

    public interface IMetaEventHelper
    {
        MetaEvent GenerateMetaEvent(EventEntry ev);
    }
}
