/*
 * Validation attribute for a posted-file property that passes when the upload's length in bytes is
 * at most the configured size; a file of exactly that size is accepted.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Web;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FileMustBeLessThanAttribute : ValidationAttribute
    {
        private readonly int _size;

        public FileMustBeLessThanAttribute(int size)
        {
            _size = size;
        }

        public override bool IsValid(object value)
        {
            var file = value as HttpPostedFileBase;
            // Null or non-file values count as valid, leaving presence checks to other attributes.
            if (file == null)
            {
                return true;
            }

            return file.ContentLength <= _size;
        }
    }
}
