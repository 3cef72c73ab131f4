/*
 * Binds an attachment upload post: the posted file and text for the target asset, name, category,
 * description and change comment.
 */
using System.Web;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// Form model for attachment upload.
    /// </summary>
    public class AttachmentFormModel
    {
        public HttpPostedFileBase File { get; set; }
        public string Asset { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string ChangeComment { get; set; }
    }
}
