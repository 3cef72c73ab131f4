/*
 * A status category's CSS class and display label.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public interface IRemoteStatus
    {
        string CssClass { get; }
        string Label { get; }
    }
}
