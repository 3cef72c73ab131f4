/*
 * Validates an uploaded-file property. A value passes only when it is an HttpPostedFileBase whose
 * name contains a dot and whose text after the last dot is one of the allowed extensions, ignoring
 * case.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace ElviRa.Web.Framework
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FileMustHaveExtensionAttribute : ValidationAttribute
    {
        private readonly string[] _validExtensions;

        public FileMustHaveExtensionAttribute(params string[] validExtensions)
        {
            _validExtensions = validExtensions;
        }

        public override bool IsValid(object value)
        {
            var postedFile = value as HttpPostedFileBase;

            if (postedFile != null)
            {
                int lastIndexOf = postedFile.FileName.LastIndexOf('.');

                // For example, with "pdf" allowed, "report.PDF" passes and "a.tar.pdf.zip" fails.
                // A name with no dot fails, and any non-file or null value reaches the false
                // below.
                return lastIndexOf >= 0
                    && _validExtensions.Contains(postedFile.FileName.Substring(lastIndexOf + 1),
                        StringComparer.OrdinalIgnoreCase);
            }

            return false;
        }
    }
}
