/*
 * A JSON request body holding the four text fields of the status-change notification email. The
 * JsonProperty names match the form field names that SetStatusChangeNotificationEmail sends.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.Util
{
    public class UpdateStatusChangeNotificationEmailRequest
    {
        [JsonProperty("subjectText")]
        public string SubjectText { get; set; }

        [JsonProperty("followLabelText")]
        public string FollowLabelText { get; set; }

        [JsonProperty("statusChangeLabelText")]
        public string StatusChangeLabelText { get; set; }

        [JsonProperty("optOutLabelText")]
        public string OptOutLabelText { get; set; }
    }
}
