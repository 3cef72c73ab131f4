using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when any of its predicates holds.
/// </summary>
[Entity]
public interface OrPredicate : AggregatePredicate
{
}
