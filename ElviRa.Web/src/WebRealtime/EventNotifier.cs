/*
 * Pairs one realtime asset update connection with one EventType; it holds only these two settable
 * properties.
 */
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Eventing;
using ElviRa.Web.Util;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime {
    public class EventNotifier {
        public AssetUpdateConnection AssetEventConnection { get; set; }
        public EventType EventType { get; set; }
    }
}
