 
namespace ElviRa.Web.Helpers
{
    /// <summary>Display field class.</summary>
    public class DisplayField
    {
        /// <summary>Constructor.</summary>
        /// <remarks>Empty.</remarks>
        public DisplayField()
        {
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Excludes field display name.</remarks>
        /// <param name="value">Value of display field.</param>
        /// <param name="isVisible">Whether display field is visible.</param>
        /// <param name="isRequired">Whether display field is required.</param>
        public DisplayField(object value, bool isVisible, bool isRequired)
        {
            // With the parameterless constructor, Value stays null and both flags stay false.
            Value = value;
            IsVisible = isVisible;
            IsRequired = isRequired;
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Including field display name.</remarks>
        /// <param name="label">Display field name.</param>
        /// <param name="value">Value of display field.</param>
        /// <param name="isVisible">Whether display field is visible.</param>
        /// <param name="isRequired">Whether display field is required.</param>
        public DisplayField(string label, object value, bool isVisible, bool isRequired)
            : this(value, isVisible, isRequired)
        {
            // Set after the chained constructor runs. The other constructors leave Label null.
            Label = label;
        }

        /// <summary>Gets/Sets Field Label.</summary>
        public string Label { get; set; }

        /// <summary>Gets/Sets Field Value.</summary>
        public object Value { get; set; }

        /// <summary>Gets/Sets Whether Display Field Is Visible.</summary>
        public bool IsVisible { get; set; }

        /// <summary>Gets/Sets Whether Display Field Is Required.</summary>
        public bool IsRequired { get; set; }
    }
}
