/*
 * A subscription filter term that adds a read-only Query.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
[ShortHand(new[] {"AttributeDefinition","Query"})]
public interface DropdownFilterTerm : SubscriptionFilterTerm
{
    Query Query { get; }
}
