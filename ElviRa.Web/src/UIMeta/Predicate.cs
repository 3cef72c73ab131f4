using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A named condition of the UI meta data, such as "Can Edit Timeboxes"; the predicate evaluator
/// judges it by its entity type. The base of every other predicate entity.
/// </summary>
[Entity]
public interface Predicate : IEntity {
}
