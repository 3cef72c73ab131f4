/*
 * Creates or updates a subscription and its filter terms from a dictionary with "ContextOid",
 * "Name", "Description" and "Terms". When ContextOid is itself a Subscription its existing terms
 * are loaded and keyed by AttributeToken; otherwise a new Subscription is created under
 * ContextOid. Name and Description are saved before any term is written, then each submitted term
 * either creates a SubscriptionTerm or updates the matching one, with "-" meaning a null value.
 * Terms missing from the input are left as they are.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.Util;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.Processors
{
	public class SaveSubscriptionProcessor : ParameterConsumerProcessor
	{
		protected override string PropertyName { get { return "SaveSubscription"; } }

		protected override void InternalProcess(IDictionary parms, object obj) {
			IDictionary saveSubscriptionDictionary = (IDictionary)obj;
			SaveSubscription(saveSubscriptionDictionary);
		}

		/// <summary>
		/// Public and static, so it can be called without the processor and its parms.
		/// </summary>
		public static void SaveSubscription(IDictionary saveSubscriptionDictionary)
		{
			Oid contextOid = Helper.ToOid(saveSubscriptionDictionary["ContextOid"]);
			IAssetType scopeType = Global.MetaModel.GetAssetType("Subscription");
			IAssetType termType = Global.MetaModel.GetAssetType("SubscriptionTerm");
			IAttributeDefinition attributeToken = termType.GetAttributeDefinition("AttributeToken");
			IAttributeDefinition valueDef = termType.GetAttributeDefinition("Value");

			var termDefinitionMap = new Dictionary<string, Asset>();

			Asset subAsset;
			IDictionary termMap;
			//For now, filters in Subscriptions only applies to Subscriptions.
			//Another consideration is we don't remove filters, but reset the ones we have now.
			if (contextOid.AssetType.Is(scopeType)) {
			    subAsset = new StandardAsset(contextOid);
				// Reads the subscription's FilterTerms with AttributeToken and Value selected,
				// which is all the lookup and compare below need.
				IQuery2 query = new Query2(contextOid,
					scopeType.GetAttributeDefinition("FilterTerms"), false);
				query.Selection.Add(attributeToken);
				query.Selection.Add(valueDef);
				var subscription = Global.Services.Retrieve(query).Assets;
				foreach (Asset item in subscription) {
					// Two existing terms with the same AttributeToken make Dictionary.Add throw.
					termDefinitionMap.Add((string)item.GetAttribute(attributeToken).Value, item);
				}
			} else {
				// The new subscription is owned by the context oid.
				subAsset = Global.Services.GetNewAsset(scopeType, contextOid);
			}

			subAsset.SetAttributeValue(scopeType.GetAttributeDefinition("Name"), saveSubscriptionDictionary["Name"]);
			subAsset.SetAttributeValue(scopeType.GetAttributeDefinition("Description"), saveSubscriptionDictionary["Description"]);
			// Saved first, since every term is created against the subscription's moment-less oid.
			Global.Services.Save(subAsset, "");

			termMap = (IDictionary)saveSubscriptionDictionary["Terms"];
			CreateOrUpdateTerms(termMap, termDefinitionMap, subAsset.Oid.Momentless);
		}

		/// <summary>
		/// Term keys are attribute tokens resolved through the metamodel; the definition's Name is
		/// both the lookup key into existing and the AttributeToken stored on new terms.
		/// </summary>
		private static void CreateOrUpdateTerms(IDictionary terms, IDictionary<string, Asset> existing, Oid subscriptionOid) {
			IAssetType termType = Global.MetaModel.GetAssetType("SubscriptionTerm");
			IAttributeDefinition attributeToken = termType.GetAttributeDefinition("AttributeToken");
			IAttributeDefinition valueDef = termType.GetAttributeDefinition("Value");

			foreach (DictionaryEntry term in terms) {
				IAttributeDefinition def = Global.MetaModel.GetAttributeDefinition((string)term.Key);
				Asset asset;
				if (!existing.TryGetValue(def.Name, out asset)) {
					asset = Global.Services.GetNewAsset(termType, subscriptionOid);
					asset.SetAttributeValue(attributeToken, def.Name);

					object value = term.Value;
					// The cast requires a string or null value; "-" becomes DB.Null so the term's
					// value is cleared.
					if ((string)value == "-") {
						value = DB.Null;
					}
					asset.SetAttributeValue(valueDef, value);
					Global.Services.Save(asset, "");
				} else {
					object value = term.Value;
					if ((string)value == "-") {
						value = DB.Null;
					}

					// An existing term is written and saved only when this comparison finds the
					// value different, saving no unchanged term.
					if (value != asset.GetAttribute(valueDef).Value) {
						asset.SetAttributeValue(valueDef, value);
						Global.Services.Save(asset, "");
					}
				}
			}
		}
	}
}
