/*
 * Holds the text parts of a comment notification message for rendering.
 */
namespace ElviRa.Web.Models {
    public class CommentNotificationTemplateViewModel {
        public string Subject { get; set; }
        public string Comment { get; set; }
        public string Follow { get; set; }
        public string OptOut { get; set; }
    }
}
