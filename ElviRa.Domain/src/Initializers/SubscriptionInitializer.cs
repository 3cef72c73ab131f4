/*
 * Binds a new Subscription to an event. Given an EventDefinition context, it reads the
 * definition's name and the name of its asset, then resolves that asset type in the meta model. It
 * looks up the event definition there by name and stores its token in
 * Subscription.EventDefinition. Other or null contexts return false.
 */
using System;
using static ElviRa.Extensions;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	public class SubscriptionInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var eventDefinitionType = meta.GetAssetType("EventDefinition");
				if (context != null && context != Oid.Null && context.AssetType.Is(eventDefinitionType)) {
					var nameAttribute = meta.GetAttributeDefinition("EventDefinition.Name");
					var assetTypeAttribute = meta.GetAttributeDefinition("EventDefinition.Asset.Name");

					var query = new Query2(context);
					query.Selection.Add(nameAttribute);
					query.Selection.Add(assetTypeAttribute);

					var eventDefinition = svc.Retrieve(query).Assets[0];
					// Both read values are cast to string, so the selected attributes must hold
					// text.
					var name = (string)eventDefinition.GetAttribute(nameAttribute).Value;
					var assetTypeName = (string)eventDefinition.GetAttribute(assetTypeAttribute).Value;

					var eventDefinitionProperty = meta.GetAssetType(assetTypeName).GetEventDefinition(name);
					asset.SetAttributeValue(meta.GetAttributeDefinition("Subscription.EventDefinition"), eventDefinitionProperty.Token);
					return true;
				}
				return false;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize Subscription.", ex);
			}
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}
	}
}
