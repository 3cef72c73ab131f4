/*
 * Shows a read-only checkbox span only when the value, read through DB.Bit, has a value and is
 * true; false and missing values both render as an empty string.
 */
using System.Web;


namespace ElviRa.Web.Helpers 
{
    /// <summary>Custom Boolean Display Field.</summary>
    internal class CustomBooleanDisplayField : CustomDisplayField 
    {
        /// <summary>DisplayElement method.</summary>
        public override string DisplayElement() 
        {
            return !TruthValue() ? string.Empty : "<span class='checkbox read-only'>&nbsp;</span>";
        }
 
        /// <summary>Private TruthValue method.</summary>
        /// <returns>Bool.</returns>
        private bool TruthValue()
        {
            return new DB.Bit(Value).HasValueAndIsTrue;
        }
    }
}
