namespace ElviRa.Localization
{
    /// <summary>
    /// Turns a localizer tag such as "Text'CopyOf" into display text.
    /// </summary>
    public interface ILocalizerResolver
    {
        string Resolve(string tag);
    }
}
