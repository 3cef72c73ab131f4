/*
 * A menu item that holds other menu items. Items pairs with MenuItem.ParentMenu, while
 * ParentColumnedMenu and FooterParent pair with ColumnedMenu's Columns and Footer.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface Menu : MenuItem, IVisibleEntity {

        [Reciprocal("ParentMenu")]
        Vector<MenuItem> Items {get;}

        [Reciprocal("Columns")]
        ColumnedMenu ParentColumnedMenu {get;}

        [Reciprocal("Footer")]
        ColumnedMenu FooterParent {get;}

}
