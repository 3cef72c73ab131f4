using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A separator between menu items.
/// </summary>
[Entity]
public interface MenuSpacer : MenuItem, IVisibleEntity
{
}
