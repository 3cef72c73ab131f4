/*
 * A stored menu holding action items, a default action, a button type and a list of uses.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface ActionMenu : IEntity {

        Vector<string> Uses {get;}

        Vector<ActionItem> Actions {get;}

        ActionItem DefaultAction {get;}

        string ButtonType {get;}


}
