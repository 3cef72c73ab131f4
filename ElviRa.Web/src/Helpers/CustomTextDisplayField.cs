using System.Web;

namespace ElviRa.Web.Helpers
{
    /// <summary>Custom Text Display Field.</summary>
    internal class CustomTextDisplayField : CustomDisplayField
    {
        /// <summary>DisplayElement method.</summary>
        public override string DisplayElement()
        {
            return HttpUtility.HtmlEncode(FormatValue());
        }

        /// <summary>Private FormatValue method.</summary>
        /// <remarks>No formating.</remarks>
        /// <returns>String.</returns>
        private string FormatValue()
        {
            // Value must be non-null. Encoding is done by DisplayElement, not here.
            return Value.ToString();
        }
    }
}
