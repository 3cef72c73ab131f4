/*
 * Class-level validation attribute that fails when two named properties of the model hold unequal
 * values, such as a password and its confirmation, and reports both property names in the error.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class PropertiesMustMatchAttribute : ValidationAttribute
    {
        private const string _defaultErrorMessage = "'{0}' and '{1}' do not match.";
        /// <summary>
        /// A fresh object per instance gives each attribute its own TypeId, so several of these on
        /// one class are all kept and run instead of being merged as duplicates.
        /// </summary>
        private readonly object _typeId = new object();
        
        public PropertiesMustMatchAttribute(string originalProperty, string confirmProperty)
            : base(_defaultErrorMessage)
        {
            OriginalProperty = originalProperty;
            ConfirmProperty = confirmProperty;
        }

        public string ConfirmProperty { get; private set; }

        public string OriginalProperty { get; private set; }

        public override object TypeId
        {
            get
            {
                return _typeId;
            }
        }

        public override string FormatErrorMessage(string name)
        {
            // Ignores the name argument and fills {0} and {1} with the two property names, e.g.
            // 'Password' and 'ConfirmPassword' do not match.
            return string.Format(CultureInfo.CurrentUICulture, ErrorMessageString,
                OriginalProperty, ConfirmProperty);
        }

        public override bool IsValid(object value)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
            // Lookup ignores case; Equals treats two nulls as a match, and a property name that
            // does not exist makes Find return null and GetValue throw.
            object originalValue = properties.Find(OriginalProperty, true).GetValue(value);
            object confirmValue = properties.Find(ConfirmProperty, true).GetValue(value);
            return object.Equals(originalValue, confirmValue);
        }
    }
}
