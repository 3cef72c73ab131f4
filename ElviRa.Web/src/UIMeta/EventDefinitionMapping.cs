/*
 * Maps an event definition, marked indexable, to a list of subscription filter terms.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface EventDefinitionMapping : IEntity {

        [Indexable]
        IEventDefinition EventDefinition {get;set;}

		Vector<SubscriptionFilterTerm> FilterTerms {get;}
}
