using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Always holds; lets configuration show an item unconditionally.
/// </summary>
[Entity]
public interface AlwaysTruePredicate : Predicate
{
}
