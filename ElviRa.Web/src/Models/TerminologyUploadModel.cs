/*
 * Validates a terminology upload. The file is required and is checked against a size of 5 * 1024 *
 * 1024 = 5,242,880 bytes, a csv or txt extension, and a CSV, plain text or Excel content type.
 * Every rule reports the same error message.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Models
{
    public class TerminologyUploadModel
    {
        [FileMustBeLessThan(5 * 1024 * 1024, ErrorMessage = "Violation'TerminologyUpload'InvalidFile")]
        [FileMustHaveExtension(new[] { "csv", "txt" },
            ErrorMessage = "Violation'TerminologyUpload'InvalidFile")]
        [FileMustBeOfType(new[] { "text/csv", "text/plain", "application/vnd.ms-excel" },
            ErrorMessage = "Violation'TerminologyUpload'InvalidFile")]
        [Required]
        public HttpPostedFileBase file { get; set; }
    }
}
