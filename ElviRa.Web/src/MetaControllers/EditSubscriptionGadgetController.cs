/*
 * Loads an existing Subscription asset with its filter terms for edit mode, and takes the event
 * definition from that asset.
 */
using ElviRa.Meta;

namespace ElviRa.Web.MetaControllers {
    public class EditSubscriptionGadgetController : SubscriptionGadgetController, MetaRender.IEditSubscriptionGadgetController {
        protected override IEventDefinition ResolveEventDefinition() {
            // Reading Subscription here triggers GetSubscription on first use, so ContextOidToken
            // must already be set. The stored attribute value is cast to string.
            string eventToken = (string)Subscription.GetAttribute(_meta.GetAttributeDefinition("Subscription.EventDefinition")).Value;
            return _meta.GetEventDefinition(eventToken);
        }

        protected override Asset GetSubscription() {
            // The query is rooted at the context Oid. The FilterTerms subquery returns each term's
            // AttributeToken and Value, which the base GetSelected reads back from
            // Subscription.Children.
            IQuery2 query = new Query2(_contextOid);
            IAssetType subscriptionType = _meta.GetAssetType("Subscription");
            IAssetType filterType = _meta.GetAssetType("SubscriptionTerm");
            query.Selection.Add(subscriptionType.GetAttributeDefinition("Name"));
            query.Selection.Add(subscriptionType.GetAttributeDefinition("Description"));
            query.Selection.Add(subscriptionType.GetAttributeDefinition("EventDefinition"));

            IQuery2 criteriaQuery = query.GetSubQuery(subscriptionType.GetAttributeDefinition("FilterTerms"), false);

            criteriaQuery.Selection.Add(filterType.GetAttributeDefinition("AttributeToken"));
            criteriaQuery.Selection.Add(filterType.GetAttributeDefinition("Value"));

            return _dataRetriever.Retrieve(query).Assets[0];
        }
    }
}
