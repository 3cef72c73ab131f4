using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the scope context has active iterations.
/// </summary>
[Entity]
public interface AnyActiveIterationsInContextPredicate : Predicate
{
}
