/*
 * Maps a status code to a category: 100–299 is success, 300 and above is failure, and anything
 * below 100, such as 0, is unknown.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
	public class ExternalActionRemoteStatus : IExternalActionRemoteStatus
	{
		public IRemoteStatus GetStatusCategory(int httpStatusCodeValue)
		{
		    return httpStatusCodeValue >= 100 && httpStatusCodeValue <= 299 ? new SuccessStatus() :
		           httpStatusCodeValue >= 300 ? new FailureStatus() : new UnKnownStatus();
		}
	}
}
