/*
 * A bucket entity with an add link and predicates for when adding and closing are allowed.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface IterationBucket : IEntity
{
    string AddLink { get; set; }

    Predicate CanAddIf { get; set; }

    Predicate CanCloseIf { get; set; }
}
