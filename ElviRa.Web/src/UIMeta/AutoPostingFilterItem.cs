/*
 * An entity that refers to one filter item by its path string.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;


[Entity]
[ShortHand(new[] {"FilterItemPath"})]
public interface AutoPostingFilterItem : IEntity
{
    string FilterItemPath { get; set; }
}
