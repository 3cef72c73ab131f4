/*
 * Supplies a new Subscription asset, and the event definition named by a token set from outside,
 * for the add mode of the subscription gadget.
 */
using System;
using ElviRa.Meta;

namespace ElviRa.Web.MetaControllers {
    public class AddSubscriptionGadgetController : SubscriptionGadgetController, MetaRender.IAddSubscriptionGadgetController {
        private string _eventDefintionToken;

        protected override IEventDefinition ResolveEventDefinition() {
            // EventDefinitionToken must be set before the base class first reads EventDefinition,
            // which caches the result.
            if(string.IsNullOrEmpty(_eventDefintionToken)) {
                throw new InvalidOperationException("EventDefintionToken is not set.");
            }

            return _meta.GetEventDefinition(_eventDefintionToken);
        }

        protected override Asset GetSubscription() {
            // Both null and Oid.Null are rejected, because the context is passed to GetNewAsset
            // along with the Subscription type.
            if(_contextOid == null || _contextOid == Oid.Null)
                throw new ArgumentException("ContextOid is required");

            return _dataRetriever.GetNewAsset(_meta.GetAssetType("Subscription"), _contextOid);
        }

        public string EventDefinitionToken {
            set { _eventDefintionToken = value; }
        }
    }
}
