/*
 * A menu laid out as columns of menus plus one footer menu. Each of these links names its
 * back-reference on Menu.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface ColumnedMenu : Menu {

        [Reciprocal("ParentColumnedMenu")]
        Vector<Menu> Columns {get;}

        [Reciprocal("FooterParent")]
        Menu Footer {get;}

        bool IncludeRecentPageLink {get;}
}
