namespace ElviRa.Web.Util.Localization {
    /// <summary>
    /// Gives the template set for one culture, or null when it has none for that culture.
    /// </summary>
    public interface ITemplateProvider {
        ITemplateSet Load(string culture);
    }
}
