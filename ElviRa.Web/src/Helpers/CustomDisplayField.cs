using System.Web;

namespace ElviRa.Web.Helpers 
{
    /// <summary>Custom Generic BOD Display Field.</summary>
    public abstract class CustomDisplayField : DisplayField
    {
        /// <summary>Constructor.</summary>
        public CustomDisplayField()
        {
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Excludes field display name.</remarks>
        /// <param name="value">Value of display field.</param>
        /// <param name="isVisible">Whether display field is visible.</param>
        /// <param name="isRequired">Whether display field is required.</param>
        public CustomDisplayField(object value, bool isVisible, bool isRequired)
            : base(value, isVisible, isRequired)
        {
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Including field display name.</remarks>
        /// <param name="label">Display field name.</param>
        /// <param name="value">Value of display field.</param>
        /// <param name="isVisible">Whether display field is visible.</param>
        /// <param name="isRequired">Whether display field is required.</param>
        public CustomDisplayField(string label, object value, bool isVisible, bool isRequired)
            : base(label, value, isVisible, isRequired)
        {
        }

        /// <summary>Abstract DisplayElement method.</summary>
        /// <remarks>Must be implemented in sub-classes.</remarks>
        /// <returns>String.</returns>
        public abstract string DisplayElement();

        /// <summary>Gets/Sets Attribute Token.</summary>
        /// <returns>String.</returns>
        /// <example>ToDo.Color.Name, Plan.Category.Name</example>
        public string AttributeToken { get; set; }

        /// <summary>Gets/Sets Column Heading.</summary>
        /// <returns>String.</returns>
        /// <example>Type, Assigned To</example>
        public string ColumnHeading { get; set; }

        /// <summary>Gets/Sets Name.</summary>
        /// <returns>String.</returns>
        public string Name { get; set; }
    }
}
