/*
 * The success category, chosen for codes 100 to 299, with CSS class "success" and label "Success".
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public sealed class SuccessStatus : IRemoteStatus
    {
        public string CssClass
        {
            get { return "success"; }
        }

        public string Label
        {
            get { return "Success"; }
        }
    }
}
