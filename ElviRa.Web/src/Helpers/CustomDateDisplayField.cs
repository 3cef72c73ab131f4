/*
 * Renders the value as a date by wrapping it in DB.DateTime and HTML-encoding that object's string
 * form, so the format follows that type's ToString.
 */
using System.Web;

namespace ElviRa.Web.Helpers 
{
    /// <summary>Custom Date Display Field.</summary>
    internal class CustomDateDisplayField : CustomDisplayField 
    {
        /// <summary>DisplayElement method.</summary>
        public override string DisplayElement() 
        {
            return HttpUtility.HtmlEncode(FormatValue());
        }

        /// <summary>Private FormatValue method.</summary>
        /// <returns>String.</returns>
        private string FormatValue()
        {
            return new DB.DateTime(Value).ToString();
        }        
    }
}
