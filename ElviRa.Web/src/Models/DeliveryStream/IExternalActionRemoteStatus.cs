/*
 * Maps a raw HTTP status code number to an IRemoteStatus category.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public interface IExternalActionRemoteStatus
    {
        IRemoteStatus GetStatusCategory(int httpStatusCodeValue);
    }
}
