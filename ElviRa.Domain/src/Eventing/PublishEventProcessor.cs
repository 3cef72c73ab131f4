/*
 * Turns a matched subscription into an internal MessageSent notification. The describer builds a
 * short title from the previous and current asset states. The current asset's momentless oid
 * token, name and number are packed with the subscriber's oid and the subscription name, and the
 * current UTC time is added. The result goes to the internal message publisher, and nothing is
 * stored.
 */
using System;
using ElviRa.Contract.Domain.Events;
using ElviRa.Data;
using ElviRa.Infrastructure.Messaging;

namespace ElviRa.Domain.Eventing {
	public class PublishEventProcessor {

		private readonly IEventOccurrenceDescriber _describer;
		private readonly IPublishInternalMessages _publishInternalMessages;

		public PublishEventProcessor(IEventOccurrenceDescriber describer, IPublishInternalMessages publishInternalMessages) {

			this._describer = describer;
			this._publishInternalMessages = publishInternalMessages;

		}

		public void Process(IEventDefinition eventDefinition, Asset currentAsset, Asset previousAsset, Subscription subscription, IServices svc)
		{
			var title = _describer.GetTheShortOfIt(previousAsset, currentAsset, eventDefinition, subscription);

			// Name and Number fall back to empty strings when the asset has no value. The
			// Momentless token is used, so the source does not carry the moment of this change.
			MessageSent evt = new MessageSent{
				AssetSource = new AssetSource{
					OidToken = currentAsset.Oid.Momentless.Token,
					Name = currentAsset.GetAttributeValueOrDefault(currentAsset.AssetType.NameAttribute, string.Empty),
					Number = currentAsset.GetAttributeValueOrDefault((IAttributeDefinition)((INameResolver)currentAsset.AssetType)["Number"], string.Empty)
				},
				RecipientOidToken = subscription.MemberOid.Token,
				Title = title,
				DateOccurred = DateTime.UtcNow,
				SubscriptionName = subscription.Name
			};
			_publishInternalMessages.Publish(evt);
		}
	}
}
