/*
 * Declares a menu-item entity type that is also a visible entity, with no members of its own.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface ConversationsLastStreamLink : MenuItem, IVisibleEntity
{
}
