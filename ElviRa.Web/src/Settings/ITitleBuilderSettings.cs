namespace ElviRa.Web.Settings;

/// <summary>
/// Settings of a title builder. The node's value names the builder class; each kind of builder
/// adds its own settings.
/// </summary>
public interface ITitleBuilderSettings : ISettings
{
}
