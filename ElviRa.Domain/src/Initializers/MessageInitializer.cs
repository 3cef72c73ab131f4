/*
 * Fills in a new Message from the asset it is created on. The context must be some BaseAsset, and
 * it becomes Message.Asset. When the context is a Workitem, Request or Issue, its owners are read
 * back and added as recipients. Any other context, or a null one, makes the method return false,
 * and any exception is rewrapped with the context in its message.
 */
using System;
using static ElviRa.Extensions;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	public class MessageInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var baseAssetType = meta.GetAssetType("BaseAsset");
				if (context == null || context.IsNull) {
					return false;
				}

				if (context.AssetType.Is(baseAssetType)) {
					var attribute = meta.GetAttributeDefinition("Message.Asset");
					asset.SetAttributeValue(attribute, context);

					var workitemType = meta.GetAssetType("Workitem");
					var requestType = meta.GetAssetType("Request");
					var issueType = meta.GetAssetType("Issue");
					var recipientsAttribute = asset.AssetType.GetAttributeDefinition("Recipients");
					if (context.AssetType.Is(workitemType)) {
						var query = new Query2(context);
						// Deleted work items, requests and issues are still read, so a message on
						// one of them still picks up its owners.
						query.ConsiderDeleted = true;
						var ownersAttribute = workitemType.GetAttributeDefinition("Owners");
						query.Selection.Add(ownersAttribute);
						var queryResults = svc.Retrieve(query);
						// If the context cannot be read back, the message is left without
						// recipients, yet the method still returns true.
						if (queryResults.Assets.Count > 0) {
							var workitem = queryResults.Assets[0];
							var owners = workitem.GetAttribute(ownersAttribute).Values;
							foreach (var owner in owners) {
								asset.AddAttributeValue(recipientsAttribute, owner);
							}
						}
					} else if (context.AssetType.Is(requestType) || context.AssetType.Is(issueType)) {
						var query = new Query2(context);
						query.ConsiderDeleted = true;
						var ownerAttribute = context.AssetType.GetAttributeDefinition("Owner");
						query.Selection.Add(ownerAttribute);
						var queryResults = svc.Retrieve(query);
						if (queryResults.Assets.Count > 0) {
							var requestOrIssue = queryResults.Assets[0];
							var owner = (Oid)requestOrIssue.GetAttribute(ownerAttribute).Value;
							// Requests and issues hold a single Owner, so only a non-null one is
							// added.
							if (owner != Oid.Null) {
								asset.AddAttributeValue(recipientsAttribute, owner);
							}
						}
					}
				} else {
					return false;
				}
				return true;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize Message for context " + context, ex);
			}
		}
		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}
	}
}
