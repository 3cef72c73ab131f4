/*
 * Validation attribute for a posted-file property that passes only when the browser-reported
 * content type exactly matches one of the listed MIME types.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FileMustBeOfTypeAttribute : ValidationAttribute
    {
        private readonly IEnumerable<string> _validMimeTypes;

        public FileMustBeOfTypeAttribute(params string[] validMimeTypes)
        {
            _validMimeTypes = validMimeTypes;
        }

        public override bool IsValid(object value)
        {
            var file = value as HttpPostedFileBase;
            // Null or non-file values count as valid.
            if (file == null)
            {
                return true;
            }

            // The comparison is ordinal and case-sensitive, e.g. image/PNG does not match
            // image/png; with no types listed, every file fails.
            return _validMimeTypes.Contains(file.ContentType);
        }
    }
}
