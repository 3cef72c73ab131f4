/*
 * Delivers a matched subscription as a stored Message asset. The describer supplies a short title
 * and a long body. The new Message gets the subscriber as recipient, the title as Name, the body
 * as Description and the changed asset as Asset. It is then saved and sent through the Message
 * type's Send operation. GetNeededAttributes tells the caller which attributes must be loaded
 * before Process runs.
 */
using ElviRa.Data;
using ElviRa.Meta;

namespace ElviRa.Domain.Eventing {
	public class SendMessageEventProcessor {
		private readonly IMetaModel _meta;
		private readonly IEventOccurrenceDescriber _describer;

		public SendMessageEventProcessor(IMetaModel meta, IEventOccurrenceDescriber describer) {
			_meta = meta;
			_describer = describer;
		}

		/// <summary>
		/// Combines the long and short needs, so a single query can load what both the title and
		/// the body read.
		/// </summary>
		public AttributeSelection GetNeededAttributes(IEventDefinition eventDefinition) {
			return new AttributeSelection{_describer.GetLongNeeds(eventDefinition),_describer.GetShortNeeds(eventDefinition)};
		}

		public void Process(IEventDefinition eventDefinition, Asset currentAsset, Asset previousAsset, Subscription subscription, IServices svc) {

			var title = _describer.GetTheShortOfIt(previousAsset, currentAsset, eventDefinition, subscription);
			var message = _describer.GetTheLongOfIt(previousAsset, currentAsset, eventDefinition, subscription);

			IAssetType messageType = _meta.GetAssetType("Message");

			StandardAsset messageAsset = new StandardAsset(messageType);
// ReSharper disable PossibleUnintendedReferenceComparison
			messageAsset.AddAttributeValue(messageType.GetAttributeDefinition("Recipients"), subscription.MemberOid);
			messageAsset.SetAttributeValue(messageType.GetAttributeDefinition("Name"), title);
			messageAsset.SetAttributeValue(messageType.GetAttributeDefinition("Description"), message);
			messageAsset.SetAttributeValue(messageType.GetAttributeDefinition("Asset"), GetRelatedAsset(currentAsset));

			// Saving first gives the message the oid that Send is then executed on.
			svc.Save(messageAsset);
			svc.Execute(messageType.GetOperation("Send"), messageAsset.Oid.Momentless, null, null);
		}

		/// <summary>
		/// Links the message only when the asset's type Is BaseAsset; for any other type the Asset
		/// attribute gets Oid.Null.
		/// </summary>
		private Oid GetRelatedAsset(IAsset currentAsset) {
			IAssetType baseAssetType = _meta.GetAssetType("BaseAsset");
			if (currentAsset.AssetType.Is(baseAssetType))
				return currentAsset.Oid;
			return Oid.Null;
		}
		// ReSharper restore PossibleUnintendedReferenceComparison
	}
}
