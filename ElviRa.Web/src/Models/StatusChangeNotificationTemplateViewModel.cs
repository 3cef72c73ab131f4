/*
 * Holds the subject and text parts of a status-change notification, including the follow and
 * opt-out parts.
 */
namespace ElviRa.Web.Models
{
    public class StatusChangeNotificationTemplateViewModel
    {
        public string Subject { get; set; }

        public string StatusChange { get; set; }

        public string Follow { get; set; }

        public string OptOut { get; set; }
    }
}
