using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the query returns more assets than Value.
/// </summary>
[Entity]
public interface QueryCountGreaterThanPredicate : Predicate
{
    Query Query { get; set; }

    int Value { get; set; }
}
