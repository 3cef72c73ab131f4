using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The frame a page is shown in; its kind alone picks the layout controller and renderer.
/// </summary>
[Entity]
public interface PageLayout : IEntity
{
}
