namespace ElviRa.Localization
{
    /// <summary>
    /// Text that is localized when shown: a localizer tag (Create) or a string read from the
    /// database (CreateFromDatabaseString), which may itself be a tag. ToString(resolver) gives the
    /// display text; ToString() the raw text.
    /// </summary>
    public sealed class V1LocalizableString
    {
        private readonly string _text;

        private V1LocalizableString(string text)
        {
            _text = text;
        }

        public static V1LocalizableString Create(string tag)
        {
            return new V1LocalizableString(tag);
        }

        public static V1LocalizableString CreateFromDatabaseString(string value)
        {
            return value == null ? null : new V1LocalizableString(value);
        }

        public string ToString(ILocalizerResolver resolver)
        {
            return _text == null ? null : resolver.Resolve(_text);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
