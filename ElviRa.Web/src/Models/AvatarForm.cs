/*
 * Holds an avatar upload, checked by validation attributes, and exposes the uploaded file's stream
 * and content type.
 */
using ElviRa.Web.Framework;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.IO;

namespace ElviRa.Web.Models {
    public class AvatarForm {
        public string OidToken { get; set; }

        /// <summary>
        /// 2097152 bytes is 2 MiB; the accepted types are PNG and JPEG, including their older
        /// browser MIME variants.
        /// </summary>
        [FileMustBeLessThan(2097152, ErrorMessage = "Violation'Avatar'FileTooBig")]
        [FileMustBeOfType(new[] { "image/png", "image/x-png", "image/jpeg", "image/pjpeg" }, ErrorMessage = "Violation'Avatar'InvalidFileType")]
        [Required]
        public HttpPostedFileBase Avatar { get; set; }

        /// <summary>
        /// Content and ContentType read straight through Avatar, so they need Avatar to be set.
        /// </summary>
        public Stream Content {
            get { return Avatar.InputStream; }
        }

        public string ContentType {
            get { return Avatar.ContentType; }
        }
    }
}
