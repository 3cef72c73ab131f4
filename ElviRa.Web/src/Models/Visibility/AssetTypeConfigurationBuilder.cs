/*
 * Builds the per-asset-type field configurations shown on the display-fields page.
 * GetConfigurationFor sends List-derived types down the list path, which turns their open list
 * values into fields. All other types take the attribute path: licensed columns are filtered by
 * term type and ShowOnDisplayFieldsPage, and each remaining attribute becomes an
 * AttributeConfiguration. That configuration carries its visibility in the given scope, its
 * importance read from the scope's scheme, and its edit flags; relation attributes that point at a
 * List type also get their values. The required-fields variant ignores scope and keeps only
 * attributes whose requiredness can be changed.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Visibility;

namespace ElviRa.Web.Models.Visibility {
	public class AssetTypeConfigurationBuilder {
		private readonly IColumnManager _columnManager;
		private readonly IMetaModel _metaModel;
		private readonly Retrieval.IMappingBuilder _query;

		public AssetTypeConfigurationBuilder(IColumnManager columnManager, IMetaModel metaModel, Retrieval.IMappingBuilder query) {
			_columnManager = columnManager;
			_metaModel = metaModel;
			_query = query;
		}

		/// <summary>
		/// A null scopeID means the global level: no important fields are read, and no list value
		/// is marked visible.
		/// </summary>
		public IAssetTypeConfiguration GetConfigurationFor(IAssetType assetType, int? scopeID) {
			return assetType.Is(_metaModel.GetAssetType("List")) ?
				GetConfigurationForList(assetType, scopeID) :
				GetConfigurationForAsset(assetType, scopeID);
		}

		/// <summary>
		/// List types still take the list path, with no scope, so every wrapped list value comes
		/// back with IsVisible false.
		/// </summary>
		public IAssetTypeConfiguration GetRequiredFieldsConfigurationFor(IAssetType assetType) {
			return assetType.Is(_metaModel.GetAssetType("List")) ?
			GetConfigurationForList(assetType, null) :
			GetRequiredFieldsConfigurationForAsset(assetType);
		}

		private IAssetTypeConfiguration GetConfigurationForList(IAssetType assetType, int? scopeID) {
			var listType = _metaModel.GetAssetType("List");
			var all = GetListValues(assetType, scopeID).Select(v => WrapListValue(v, scopeID));
			// Closed list values are dropped here. The OfType step lets the
			// ListValueFieldConfiguration items sit in a list typed as IFieldConfiguration.
			var fields = all.Where(lv => !lv.Closed).Select(lv => new ListValueFieldConfiguration(lv)).OfType<IFieldConfiguration>().ToList();
			// Both callers check Is(List) before calling, so the list-type flag is true on every
			// call shown.
			return new AssetTypeConfiguration(assetType, fields, assetType.Is(listType));
		}

		private IEnumerable<string> GetImportantFields(int? scopeId) {
			// Without a scope there is no scheme to read, so no field counts as important.
			if (!scopeId.HasValue)
				return Enumerable.Empty<string>();

			var asset = new Oid(_metaModel.GetAssetType("Scope"), scopeId.Value);
			var attribute = asset.AssetType.GetAttributeDefinition("Scheme.ImportantFields");
			var query = new Query2(asset);
			query.Select(attribute);
			var services = Locator.Resolve<IServices>();
			var result = services.Retrieve(query);
			// GetOnlyAsset expects the query on this single Scope oid to return exactly one asset.
			// The multi-value Scheme.ImportantFields tokens are then matched against attribute
			// tokens in AddField.
			var scope = result.GetOnlyAsset();
			var importantFieldTokens = scope.GetAttributeValues(attribute);
			return importantFieldTokens.Cast<string>();
		}

		private IAssetTypeConfiguration GetConfigurationForAsset(IAssetType assetType, int? scopeID) {
			var config = new AssetTypeConfiguration(assetType);
			var importantFields = GetImportantFields(scopeID);

			foreach(var colAttr in ColumnAttributesFor(assetType)) {
				if(colAttr.Attribute != null && colAttr.Attribute.ShowOnDisplayFieldsPage())
					AddField(config, colAttr.Column, colAttr.Attribute, scopeID, importantFields);
			}

			return config;
		}

		private IAssetTypeConfiguration GetRequiredFieldsConfigurationForAsset(IAssetType assetType) {
			var config = new AssetTypeConfiguration(assetType);
			foreach(var colAttr in ColumnAttributesFor(assetType)) {
				if(colAttr.Attribute != null && colAttr.Attribute.ShowOnDisplayFieldsPage()) {
					if(colAttr.Attribute.CanChangeRequiredness(colAttr.Column))
						AddField(config, colAttr.Column, colAttr.Attribute);
				}
			}
			return config;
		}

		private IEnumerable<ColumnAttribute> ColumnAttributesFor(IAssetType assetType) {
			// Yields one entry per licensed column whose term for this type is licensed and has a
			// runtime type found in ColumnTermTypesWeCareAbout. Attribute is the term's first
			// definition and can be null, which both callers check.
			var columns = _columnManager.GetAnyColumn(assetType).Where(c => c.IsLicensed());
			foreach(var col in columns) {
				var term = col[assetType];
				if(term != null && term.IsLicensed() && ColumnTermTypesWeCareAbout.Contains(term.GetType())) {
					var attrDef = term[assetType];
					yield return new ColumnAttribute {
						Column = col,
						Attribute = attrDef.FirstOrDefault()
					};
				}
			}
		}

		private void AddField(AssetTypeConfiguration assetTypeConfig, IColumnManagerColumn column, IAttributeDefinition attribute, int? scopeID, IEnumerable<string> importantFields) {
			var visible = Endowment.EndowWith<ElviRa.Web.Visibility.Visibility>(attribute).IsVisible(new ScopeAmbit(scopeID));
			var important = importantFields.Contains(attribute.Token);
			// Importance is editable only for writable attributes that Helper.CanBeImportant
			// accepts.
			var canEditImportantness = !attribute.IsReadOnly && Helper.CanBeImportant(attribute);
			var canEditRequrements = attribute.CanChangeRequiredness(column);
			// This differs from canEditRequrements: it is true only while the attribute is not
			// already required.
			var requirednessEditable = !attribute.IsRequired;

			var customField = new AttributeConfiguration(
				column.Heading,
				column.Description, attribute.AttributeType.ToString(),
				attribute.IsRequired,
				visible,
				important,
				attribute.Token,
				canEditRequrements,
				requirednessEditable,
				canEditImportantness);

			// For a relation to a List type, the field carries the list's values with their
			// visibility in this scope.
			if(attribute.AttributeType == AttributeType.Relation && attribute.RelatedAssetType.Is(_metaModel.GetAssetType("List"))) {
				var values = GetListValues(attribute.RelatedAssetType, scopeID).Select(v => WrapListValue(v, scopeID));
				customField.SetValues(values);
			}

			assetTypeConfig.AddAttribute(customField);
		}

		private void AddField(AssetTypeConfiguration assetTypeConfig, IColumnManagerColumn column, IAttributeDefinition attribute) {
			var canEditRequrements = attribute.CanChangeRequiredness(column);
			var customField = new AttributeConfiguration(column.Heading, column.Description, attribute.AttributeType.ToString(), attribute.IsRequired, attribute.Token, canEditRequrements);

			assetTypeConfig.AddAttribute(customField);
		}

		/// <summary>
		/// Results are ordered by Order. The view model leaves list-type fields unsorted, so this
		/// order reaches the page.
		/// </summary>
		private IEnumerable<ListValue> GetListValues(IAssetType relatedAssetType, int? scopeId) {
			return _query
				.For<ListValue>(relatedAssetType.Token)
				.Where("Team", Oid.Null).If(scopeId.HasValue).WithFilterContext("$Ambit", scopeId)
				.OrderBy("Order")
				.Retrieve();
		}

		private ListValueConfiguration WrapListValue(ListValue value, int? scopeID) {
			// Visible only when scopeID has a value and matches a key. Example: scopeID 5 with
			// keys {3, 5} gives true. A null scopeID gives false even when a key is 0, because
			// HasValue is false.
			var visible = value.VisibleInScopes.Select(s => (int)s.Key).Any(id => id == scopeID.GetValueOrDefault() && scopeID.HasValue);
			return new ListValueConfiguration(value, visible);
		}

		/// <summary>
		/// Matched against term.GetType() with Contains, so only these exact types pass, not
		/// subclasses.
		/// </summary>
		private static readonly IList<System.Type> ColumnTermTypesWeCareAbout = new List<System.Type>
		{
			typeof(AttributeColumnTerm),
			typeof(GoalStyleSwitchColumn),
			typeof(IssueBlockedItemsCountColumn),
			typeof(ExpiringDateColumn)
		};
	}

	public class ColumnAttribute {
		public IColumnManagerColumn Column { get; set; }
		public IAttributeDefinition Attribute { get; set; }
	}
}
