using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Never holds; lets configuration hide an item unconditionally.
/// </summary>
[Entity]
public interface AlwaysFalsePredicate : Predicate
{
}
