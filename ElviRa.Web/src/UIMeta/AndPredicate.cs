using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when all of its predicates hold.
/// </summary>
[Entity]
public interface AndPredicate : AggregatePredicate
{
}
