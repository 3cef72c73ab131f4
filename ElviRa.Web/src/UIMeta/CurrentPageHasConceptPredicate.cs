using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the current page has a concept.
/// </summary>
[Entity]
public interface CurrentPageHasConceptPredicate : Predicate
{
}
