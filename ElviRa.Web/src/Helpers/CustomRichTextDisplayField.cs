namespace ElviRa.Web.Helpers
{
    /// <summary>Custom RichText Display Field.</summary>
    public class CustomRichTextDisplayField : CustomDisplayField 
    {
        /// <summary>DisplayElement method.</summary>
        public override string DisplayElement() 
        {
            // Returned without HTML-encoding, unlike the text and dropdown fields. A null Value
            // yields an empty string.
            return GetValue();
        }

        /// <summary>Private GetValue method.</summary>
        private string GetValue()
        {
            return (Value ?? string.Empty).ToString();
        }
    }
}
