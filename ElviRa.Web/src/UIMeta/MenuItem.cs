/*
 * A base menu entry with a title, help topic and styling, a page to redirect to when invisible,
 * and its parent menu, which pairs with Menu.Items.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface MenuItem : IVisibleEntity {
        string Title {get;}

        string Description {get;}

        string HelpTopic {get;}

        Page RedirectIfInvisible {get;}

        string Color {get;}

        string IconName {get;}

        string CssClass {get;}

        [Reciprocal("Items")]
        Menu ParentMenu {get;}
}
