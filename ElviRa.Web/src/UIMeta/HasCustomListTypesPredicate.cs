using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when a List type other than the built-in ones exists.
/// </summary>
[Entity]
public interface HasCustomListTypesPredicate : Predicate
{
}
