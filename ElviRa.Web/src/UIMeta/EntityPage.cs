/*
 * A page that is also a visible menu item and holds a list of entities as its contents. The popup
 * menu item refers to a Page and a TabMenu name.
 */
using ElviRa.EntityStorage;


namespace ElviRa.Web.UIMeta;

[Entity]
public interface EntityPage : Page, MenuItem, IVisibleEntity {

	Vector<IEntity> Contents {get;}
}

[Entity]
public interface EntityPagePopupMenuItem: MenuItem, IVisibleEntity
{
    Page Page { get; }
    string TabMenu { get; }
}
