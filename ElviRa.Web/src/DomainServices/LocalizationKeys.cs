namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Localization keys of labels, in the Label'... form the localizer resolves.
    /// </summary>
    public static class LabelKeys {
        public const string BannerEnableField = "Label'BannerEnableField";
        public const string BannerMessageField = "Label'BannerMessageField";
        public const string BannerMessageLimitedTextLength = "Label'BannerMessageLimitedTextLength";
        public const string BannerMessageMarkdownSupport = "Label'BannerMessageMarkdownSupport";
        public const string BannerDescription = "Label'BannerDescription";
    }

    /// <summary>
    /// Localization keys of error messages.
    /// </summary>
    public static class ExceptionKeys {
        public const string BannerMessageEmpty = "Exception'BannerMessageEmpty";
    }

    /// <summary>
    /// Localization keys of button captions.
    /// </summary>
    public static class ButtonKeys {
        public const string Preview = "Button'Preview";
        public const string Save = "Button'Save";
    }

    /// <summary>
    /// Localization keys shared by several pages.
    /// </summary>
    public static class CommonKeys {
        public const string SaveChanges = "Common'SaveChanges";
    }
}
