using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The quick-action settings screen.
/// </summary>
[Entity]
public interface ConfigureQuickActions : IEntity
{
}
