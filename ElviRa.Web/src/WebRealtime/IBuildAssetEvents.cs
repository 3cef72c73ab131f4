/*
 * Forwards one MetaEvent to the handlers of a given AssetUpdateContext.
 */
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.WebRealtime
{
    public interface IBuildAssetEvents
    {
        void NotifyEventHandlers(MetaEvent metaEvent, AssetUpdateContext realtimeEventContexts);
    }
}
