/*
 * The failure category, with CSS class "failure" and label "Failure", chosen for status codes of
 * 300 and above.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public sealed class FailureStatus : IRemoteStatus
    {
        public string CssClass
        {
            get { return "failure"; }
        }

        public string Label
        {
            get { return "Failure"; }
        }
    }
}
