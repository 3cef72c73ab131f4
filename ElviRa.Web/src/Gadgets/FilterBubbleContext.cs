/*
 * Collects the context that filters impose on a grid: bubble Oids read from filter resolvers, and
 * initial attribute values from filter applicators and config filters. The constructor reads named
 * resolvers, then the comma-separated multi-applicators, then the ordinary and company
 * applicators, then the config filter values. A later source overwrites an earlier one for the
 * same attribute. KeepSomeAttributesFirst keeps the values ordered, so Scope and Team come first
 * when values are applied, serialized or searched for context Oids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.ConfigFilters;

namespace ElviRa.Web.Gadgets
{
	public class FilterBubbleContext
	{
		public bool SomeValuesNotProvided { get; }
		public List<Oid> Oids { get; } = new List<Oid>();
		/// <summary>
		/// Values are stored by key assignment, so a later value for an attribute replaces an
		/// earlier one. Because the comparer goes by name, two attributes with the same name share
		/// one key.
		/// </summary>
		private SortedList<IAttributeDefinition, AssetInitialValue> InitialValues { get; } = new SortedList<IAttributeDefinition, AssetInitialValue>(AttributeComparer);

		public FilterBubbleContext(IFilterMeta filterMeta, IQuerySettings querySettings, IEnumerable<string> bubbleResolvers, IConfigFilterService configFilterService) {
			// Resolvers named here come from the global filter meta, not the filterMeta argument;
			// AddBubbleOid ignores a null resolver.
			foreach(string resolverName in bubbleResolvers) {
				IFilterResolver resolver = Global.FilterMeta.GetResolver(resolverName);
				AddBubbleOid(resolver);
			}

			// Names that do not resolve to a MultiApplicator are skipped.
			if(querySettings.MultiApplicators != null) {
				string[] applicatorNames = querySettings.MultiApplicators.Split(',');
				foreach(string applicatorName in applicatorNames) {
					MultiApplicator multiApplicator = filterMeta.GetFilterApplicator(applicatorName) as MultiApplicator;
					if(multiApplicator != null) {
						foreach(var value in multiApplicator.ProvideInitialValues(querySettings).InitialValues) {
							InitialValues[value.AttributeDefinition] = value;
						}
						if(multiApplicator.ProvidesContextValues()) {
							foreach(var resolver in multiApplicator.ProvideContextFilterResolvers(filterMeta)) {
								AddBubbleOid(resolver);
							}
						}
					}
				}
			}

			// Company applicators follow the ordinary ones, so for the same attribute their values
			// win.
			foreach(string applicatorName in querySettings.FilterApplicators.Concat(querySettings.CompanyFilterApplicators)) {
				IFilterApplicator applicator = filterMeta.GetFilterApplicator(applicatorName);
				if(applicator is MultiApplicator) {
					MultiApplicator multiApplicator = applicator as MultiApplicator;
					foreach(var value in multiApplicator.ProvideInitialValues(querySettings).InitialValues) {
						InitialValues[value.AttributeDefinition] = value;
					}
					if(multiApplicator.ProvidesContextValues()) {
						foreach(var resolver in multiApplicator.ProvideContextFilterResolvers(filterMeta)) {
							AddBubbleOid(resolver);
						}
					}
				} else {
					FilterInitialValuesProvider provider = applicator.ProvideInitialValues(querySettings);
					foreach(var value in provider.InitialValues) {
						InitialValues[value.AttributeDefinition] = value;
					}

					if(applicator.ProvidesContextValues()) {
						IFilterResolver resolver = filterMeta.TryGetResolver(applicator.GetResolverKey(null));
						AddBubbleOid(resolver);
					}
				}
			}
			// Config filter values are merged last, so they override any applicator value for the
			// same attribute.
			var configFilterValues = configFilterService.ProvideInitialValues(filterMeta.Context, querySettings.ProfilePath).InitialValues;
			foreach (var value in configFilterValues)
			{
				InitialValues[value.AttributeDefinition] = value;
			}
		}

		/// <summary>
		/// Builds new lists, so adding to the copy does not change the source. The Oids and values
		/// inside are shared references.
		/// </summary>
		public FilterBubbleContext(FilterBubbleContext filterBubbleList) {
			Oids = new List<Oid>(filterBubbleList.Oids);
			InitialValues = new SortedList<IAttributeDefinition, AssetInitialValue>(filterBubbleList.InitialValues, AttributeComparer);
			SomeValuesNotProvided = filterBubbleList.SomeValuesNotProvided;
		}

		/// <summary>
		/// A null resolver or the "-" state adds nothing. Otherwise the state is coerced to an Oid
		/// array and only its first non-null Oid is added. For example, an array of a null Oid
		/// followed by two real Oids adds just the second entry.
		/// </summary>
		private void AddBubbleOid(IFilterResolver resolver) {
			if(resolver == null) {
				return;
			}
			string state = Helper.Convert(resolver.LoadCurrentValue());
			if(state == "-") {
				return;
			}
			var oidCollection = (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, state);

			Oid bubble =
				oidCollection
					.Where(oid => !oid.IsNull)
					.FirstOrDefault();

			if(bubble != null) {
				Oids.Add(bubble);
			}
		}

		public static KeepSomeAttributesFirst AttributeComparer { get; } = new KeepSomeAttributesFirst();
		/// <summary>
		/// First, each bubble Oid whose type differs from the context Oid's type is applied through
		/// the asset type's primary relation to that type. If there is none, the first custom
		/// relation attribute pointing at that type is used. Then each initial value is applied, in
		/// comparer order, when its attribute's type covers the asset's type and the value passes
		/// the validity check.
		/// </summary>
		public void ApplyAttributesFromBubble(Asset asset, Oid contextOid, Func<IAttributeDefinition, Asset, object> pendingValueLookup, Action<IAttributeDefinition, object> applyAction) {
			IAssetType assetType = asset.AssetType;
			foreach(Oid bubbleOid in Oids) {
				if(bubbleOid.AssetType != contextOid.AssetType) {
					IAttributeDefinition attribute = assetType.PrimaryRelation(bubbleOid.AssetType);
					if (attribute == null)
					{
						attribute = assetType.GetAllAttributeDefinitions()
							.Where(
							attrDef => attrDef.RelatedAssetType != null 
							&& attrDef.IsCustom)
						.FirstOrDefault(attrDef => attrDef.RelatedAssetType == bubbleOid.AssetType);
					}

					if(attribute != null) {
						applyAction(attribute, bubbleOid);
					}
				}
			}

			foreach(AssetInitialValue value in InitialValues.Values) {
				IAttributeDefinition attribute = value.AttributeDefinition;
				if (attribute.AssetType.ConcreteAssetTypes.Contains(assetType) && Helper.IsValidAttributeValue(asset, attribute,value.Value, pendingValueLookup))
				{
					applyAction(attribute, value.Value);
				}
			}
		}

		/// <summary>
		/// Applies one bubble value to a new asset. A multivalue relation accepts either a single
		/// Oid or a collection, whose items are each added as an object; a value that is neither
		/// is ignored. A single-value relation keeps a value already set and is only filled while
		/// still empty.
		/// </summary>
		public static void AddToNewAsset(Asset asset, IAttributeDefinition relatedDef, object value) {
			if(relatedDef.IsMultivalue) {
				if(value is Oid) {
					asset.AddAttributeValue(relatedDef, value);
				}

				if(value is System.Collections.ICollection) {
					asset.AddAttributeValues(relatedDef, new List<object>(((System.Collections.ICollection)value).Cast<object>()));
				}
			} else {
				if(asset.GetAttributeValueOrDefault<Oid>(relatedDef) == null) {
					asset.SetAttributeValue(relatedDef, value);
				}
			}
		}

		/// <summary>
		/// Serializes each initial value back to a filter state string keyed by attribute token. A
		/// value that decoerces to null or empty is left out.
		/// </summary>
		public Dictionary<string, string> GetInitialValuesTable() {
			var result = new Dictionary<string, string>();
			foreach (AssetInitialValue value in InitialValues.Values) {
				Helper.CoerceType coerceType = Helper.GetCoerceTypeFromAttributeDefinition(value.AttributeDefinition);
				object rawValue = value.Value;
				string filterState = Helper.Decoerce(coerceType, value.AttributeDefinition, rawValue);
				if(!String.IsNullOrEmpty(filterState)) {
					result[value.AttributeDefinition.Token] = filterState;
				}
			}
			return result;
		}

		/// <summary>
		/// Prefers the first bubble Oid of the given type, then falls back to initial values. It
		/// returns Oid.Null, never null, when nothing matches.
		/// </summary>
		public Oid GetFirstContextOidForAssetType(IAssetType assetType) {
			return Oids.FirstOrDefault(oid => oid.AssetType.Is(assetType)) ?? GetFirstContextOidFromInitialVaues(assetType);
		}

		/// <summary>
		/// With no match, FirstOrDefault yields a default pair whose Value is null. An
		/// OidCollection yields its first Oid, and a single Oid is returned as is. An empty
		/// collection or any other value gives Oid.Null.
		/// </summary>
		private Oid GetFirstContextOidFromInitialVaues(IAssetType assetType) {
			var firstInitialValueOfSpecifiedAssetType = 
				InitialValues.FirstOrDefault((entry => entry.Key.RelatedAssetType != null && entry.Key.RelatedAssetType.Is(assetType)));
			var initialValue = firstInitialValueOfSpecifiedAssetType.Value;
			if (initialValue != null) {
				if (initialValue.Value is OidCollection) {
					OidCollection oidCol = (OidCollection)initialValue.Value;
					if (oidCol.Count() > 0) {
						return oidCol.First();
					}
				} else if (initialValue.Value is Oid) {
					return (Oid)initialValue.Value;
				}
			}

			return Oid.Null;
		}

		/// <summary>
		/// Reverses GetInitialValuesTable by resolving each token and coercing its state string.
		/// For a single-value attribute, an Oid array or string array is cut to its first element,
		/// so an empty array throws. Team entries go to the front, so the last Team read ends up
		/// first.
		/// </summary>
		public static IList<InitialAttributeValue> GetInitialAttributeValues(IDictionary<string, string> filterValues) {
			List<InitialAttributeValue> initialAttributeValues = new List<InitialAttributeValue>();
			foreach (var filterValue in filterValues) {
				string attributeToken = filterValue.Key;
				IAttributeDefinition attributeDefinition = Helper.ToAttributeDefinition(attributeToken);
				Helper.CoerceType coerceType = Helper.GetCoerceTypeFromAttributeDefinition(attributeDefinition);
				object typedValue = Helper.Coerce(coerceType, attributeDefinition, filterValue.Value);
				if (!attributeDefinition.IsMultivalue) {
					if (coerceType == Helper.CoerceType.OidCollection) {
						typedValue = ((Oid[])typedValue)[0];
					} else if (coerceType == Helper.CoerceType.JsonStringArray) {
						typedValue = ((string[])typedValue)[0];
					}
				}
				InitialAttributeValue initialValue = new InitialAttributeValue {
					AttributeDefinition = attributeDefinition,
					Value = typedValue
				};

				if (attributeDefinition.Name == "Team") {
					initialAttributeValues.Insert(0, initialValue);
				} else {
					initialAttributeValues.Add(initialValue);
				}
			}
			return initialAttributeValues;
		}
		public void AddInitialAttributeValue(AssetInitialValue initialValue) {
			InitialValues[initialValue.AttributeDefinition] = initialValue;
		}
	}
}
