/*
 * Trigger kinds with explicit values, so reordering the members keeps each value.
 */
namespace ElviRa.Web.Models.DeliveryStream {
    public enum ExternalActionTriggerTypes {
        Pipeline = 240,
        Task = 241,
        Webhook = 242,
        Canvas = 243
    }
}
