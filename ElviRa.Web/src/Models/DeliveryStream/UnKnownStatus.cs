/*
 * The category for codes below 100, including the 0 left when parsing fails; both the class and
 * the label are empty.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public sealed class UnKnownStatus : IRemoteStatus
    {
        public string CssClass
        {
            get { return string.Empty; }
        }

        public string Label
        {
            get { return string.Empty; }
        }
    }
}
