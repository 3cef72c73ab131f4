using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Common base of the predicates that test what the licence allows.
/// </summary>
[Entity]
public interface BaseLicensePredicate : Predicate
{
}
