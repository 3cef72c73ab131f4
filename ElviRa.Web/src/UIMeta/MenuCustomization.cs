/*
 * An entity recording the page selected in a menu customization.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface MenuCustomization : IEntity
{
    string SelectedPage { get; set; }
}
