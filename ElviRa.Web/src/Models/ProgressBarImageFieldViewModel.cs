/*
 * An image-based progress field that holds a string value, label and tooltip.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models
{
    public class ProgressBarImageFieldViewModel : IField
    {
        public string Value { get; set; }

        public string Label { get; set; }

        public string Tooltip { get; set; }

        public string Name { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// False for both null and empty strings.
        /// </summary>
        public bool HasValue
        {
            get { return !string.IsNullOrEmpty(Value); }
        }

        /// <summary>
        /// Always true, even when HasValue is false.
        /// </summary>
        public bool IsVisible
        {
            get { return true; }
        }

        public bool IsImportant { get; set; }

        public bool IsDeferred { get; set; }
    }
}
