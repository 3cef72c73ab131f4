/*
 * Holds an uploaded image to embed, checked for size and type before use.
 */
using ElviRa.Web.Framework;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ElviRa.Web.Models {
    public class EmbeddedImageForm {
        public string OidToken { get; set; }

        /// <summary>
        /// 4194304 bytes is 4 MiB, twice the avatar limit; the same PNG and JPEG MIME types are
        /// accepted.
        /// </summary>
        [FileMustBeLessThan(4194304, ErrorMessage = "Violation'EmbeddedImage'FileTooBig")]
        [FileMustBeOfType(new[] { "image/png", "image/x-png", "image/jpeg", "image/pjpeg" }, ErrorMessage = "Violation'EmbeddedImage'InvalidFileType")]
        [Required]
        public HttpPostedFileBase Image { get; set; }
    }
}
