using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Eventing {
	/// <summary>
	/// Class that figures out which subscriptions match a given change in an asset
	/// </summary>
	public class SubscriptionMatcher {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="meta">Metamodel</param>
		/// <param name="data">DataStore</param>
		public SubscriptionMatcher(IMetaModel meta, IDataStore data) {
			_meta = meta;
			_data = data;
			Subscription = _meta.GetAssetType("Subscription");
			SubscriptionSubscriber = Subscription.GetAttributeDefinition("Subscriber");
			SubscriptionName = Subscription.GetAttributeDefinition("Name");
			SubscriptionTermAttributeToken = _meta.GetAttributeDefinition("SubscriptionTerm.AttributeToken");
			SubscriptionTermValue = _meta.GetAttributeDefinition("SubscriptionTerm.Value");
		}

		/// <summary>
		/// Builds a lookup of every attribute on the asset to its values, which CheckSubscription
		/// tests each term against.
		/// </summary>
		private static IDictionary<IAttributeDefinition, IList> MakeAssetBag(Asset asset, Asset oldAsset, IEventDefinition eventDefinition) {
			// Only attribute events carry a relevant attribute; for other event types no old
			// values are merged in.
			var relevantAttribute = eventDefinition is IAttributeEventDefinition attributeEvent ?
				attributeEvent.RelevantAttribute : null;
			var map = new Dictionary<IAttributeDefinition, IList>();
			foreach(var attribute in asset.Attributes) {
				IList values = attribute.Values;
				bool isRelation = attribute.Definition.AttributeType == AttributeType.Relation;
				// Relation values are rebuilt into a new list with moments stripped, since stored
				// subscription terms hold momentless oids.
				if(isRelation) {
					// strip out moments because subscriptions match momentless oids
					IList newValues = new ArrayList();
					foreach(Oid oid in values) {
						newValues.Add(oid.Momentless);
					}
					values = newValues;					
				}
				// For the relevant attribute the old values are appended, so a term matches
				// whether it fits the value before or after the change.
				if(relevantAttribute != null && relevantAttribute == attribute.Definition) {
					IAttribute previousAttribute = oldAsset.GetAttribute(relevantAttribute);
					// For a relevant attribute that is not a relation, the values are copied first
					// so the asset's own list is untouched, and old values are added as they are.
					if(!isRelation) { values = new ArrayList(values); }
					foreach(object value in previousAttribute.Values) { values.Add(isRelation ? ((Oid) value).Momentless : value);}
				}
				map[attribute.Definition] = values;
			}
			return map;
		}


		/// <summary>
		/// Filter a collection of unfiltered subscriptions based on actual boundaries snapped
		/// at a particular point in time.
		/// </summary>
		/// <param name="unfiltered">
		/// List of subscriptions that the rest of the application has asserted to be a "better"
		/// match than the less stringent criteria checked in the DB.
		/// </param>
		/// <param name="toMatch">Our current state of the world</param>
		/// <param name="oldAsset">Old state of the world to help identify if asset hasn't changed to new values and back</param>
		/// <param name="eventDefinition">Event that we are trying to match</param>
		/// <returns>Collection of unfiltered subscriptions that actually match</returns>
		public ICollection<Subscription> GetFiltered(IEnumerable<Subscription> unfiltered, Asset toMatch, Asset oldAsset, IEventDefinition eventDefinition) {
			IDictionary<IAttributeDefinition, IList> assetToCheck = MakeAssetBag(toMatch, oldAsset, eventDefinition);
			IList<Subscription> filtered = new List<Subscription>();
			foreach(Subscription subscription in unfiltered) {
				if(CheckSubscription(subscription, assetToCheck)) {
					filtered.Add(subscription);
				}
			}
			return filtered;
		}

		/// <summary>
		/// A subscription matches only when every term whose value is not DB.Null appears among the
		/// asset's values for that attribute; a subscription with no terms always matches.
		/// </summary>
		private static bool CheckSubscription(Subscription subscription, IDictionary<IAttributeDefinition, IList> toMatch)
		{
			foreach(var term in subscription.Terms){
				// The indexer throws if the asset carries no entry for a term's attribute.
				if (term.Value != DB.Null && !toMatch[term.Attribute].Contains(term.Value))
					return false;
			}
    
			return true;
		}
  
		/// <summary>
		/// Query the database to get a list of subscriptions that could match a given change in an asset
		/// </summary>
		/// <param name="eventEntry">Event that occurred</param>
		/// <returns>A collection of subscriptions from the DB</returns>
		public ICollection<Subscription> GetUnfiltered(ElviRa.Eventing.EventEntry eventEntry) {
			IEventDefinition eventDefinition = eventEntry.EventDefinition;
			Oid instigator = eventEntry.Instigator;
			Oid assetOid = eventEntry.AssetOid;
			return GetUnfiltered(assetOid, eventDefinition, instigator);
		}

		/// <summary>
		/// Database pre-filter: live subscriptions for this event, whose subscriber is live and is
		/// not the instigator, and whose potential-match attribute equals the asset.
		/// </summary>
		private AssetList GetSubscriptions(Oid assetOid, IEventDefinition eventDefinition, Oid instigator) {
			IAttributeDefinition potentialMatchDef;
			// When the subscription type has no potential-match attribute for this asset family,
			// nothing can match and an empty list is returned.
			if (!PotentialMatchDef(assetOid, out potentialMatchDef))
				return new AssetList();
			var select = _meta.GetSelectStatement(Subscription,false,DB.Null,Oid.Null);
			select.Select(SubscriptionSubscriber);
			select.Select(SubscriptionName);
			select.Where(true, Subscription.GetAttributeDefinition("EventDefinition"),
			             Expression.Ansi(eventDefinition.Token));
			select.Where(false, Subscription.GetAttributeDefinition("AssetState"), AssetState.Dead);
			select.Where(false, Subscription.GetAttributeDefinition("Subscriber"), instigator);
			select.Where(false, Subscription.GetAttributeDefinition("Subscriber.AssetState"), AssetState.Dead);
			select.Where(true, potentialMatchDef, assetOid);
			// Filter terms are loaded as child assets in the same query, which is why
			// GetUnfiltered walks subscriptionAsset.Children.
			ISelectStatement terms = select.GetChildStatement(Subscription.GetAttributeDefinition("FilterTerms"), false);
			terms.Select(SubscriptionTermAttributeToken);
			terms.Select(SubscriptionTermValue);
			return select.Execute(_data);
		}

		/// <summary>
		/// Walks up to the root asset type so that derived types share the root's potential-match
		/// attribute, e.g. "Potential" + root token + "Match".
		/// </summary>
		private bool PotentialMatchDef(Oid assetOid, out IAttributeDefinition potentialMatchDef) {
			IAssetType assetType = assetOid.AssetType;
			while (assetType.Base != null) {
				assetType = assetType.Base;
			}
			return Subscription.TryGetAttributeDefinition("Potential" + assetType.Token + "Match", out potentialMatchDef);
		}

		/// <summary>
		/// Turns subscription assets into Subscription objects, resolving each term's attribute
		/// token against the event's asset type.
		/// </summary>
		private IList<Subscription> GetUnfiltered(Oid assetOid, IEventDefinition eventDefinition, Oid instigator) {
			AssetList subscriptions = GetSubscriptions(assetOid, eventDefinition, instigator);
			var resolver = new VirtualNameResolver(eventDefinition.AssetType, _meta);
			IList<Subscription> unfiltered = new List<Subscription>();
			foreach(Asset subscriptionAsset in subscriptions) {
				var subscription = new Subscription();
				subscription.MemberOid = (Oid) subscriptionAsset.GetAttribute(SubscriptionSubscriber).Value;
				subscription.Name = (string) subscriptionAsset.GetAttribute(SubscriptionName).Value;
				unfiltered.Add(subscription);
				foreach(Asset termAsset in subscriptionAsset.Children) {
					string attrToken = (string) termAsset.GetAttribute(SubscriptionTermAttributeToken).Value;
					var attrDef = (IAttributeDefinition) resolver.ResolveName(attrToken);
					// Terms whose token no longer resolves are skipped, which widens the match
					// instead of rejecting the subscription.
					if(attrDef == null) { continue; }
					object valueObj = termAsset.GetAttribute(SubscriptionTermValue).Value;
					DB.Str cellValue = new DB.Str(valueObj);
					// Null term values are left out, so they never narrow the match.
					if(!cellValue.IsNull) {
						object value = attrDef.Coerce(valueObj);
						subscription.Terms.Add(new SubscriptionTerm(attrDef, value));
					}
				}
			}
			return unfiltered;
		}

		private readonly IMetaModel _meta;
		private readonly IDataStore _data;
		private readonly IAssetType Subscription;
		private readonly IAttributeDefinition SubscriptionSubscriber;
		private readonly IAttributeDefinition SubscriptionName;
		private readonly IAttributeDefinition SubscriptionTermAttributeToken;
		private readonly IAttributeDefinition SubscriptionTermValue;
	}
}
