/*
 * Answers view questions about attributes by token. Names, visibility, required state and type
 * come from the meta model's attribute definition. Column headings also pass through the column
 * manager. GetDropDownValues builds list items from a query's valid values, and
 * CanDisplayCustomField checks that both a definition and a column exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

using ElviRa.Web;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;


namespace ElviRa.Web.Util.Visibility {

	public class PresentationService: IPresentationService {
		private readonly IMetaModel _meta;
		private readonly IColumnManager _columnManager;
		private readonly IMappingBuilder _query;

		public PresentationService(IMetaModel meta, IColumnManager columnManager, IMappingBuilder query) {
			_columnManager = columnManager;
			_query = query;
			_meta = meta;
		}

		public string NameOf(string attributeToken) {
			return _meta.GetAttributeDefinition(attributeToken).Name;
		}

		public bool IsVisible(string attributeToken, Ambit ambit) {
			return _meta.GetAttributeDefinition(attributeToken).IsVisible(ambit);
		}

		public bool IsRequired(string attributeToken) {
			return _meta.GetAttributeDefinition(attributeToken).IsRequired;
		}

		public string DisplayNameOf(string attributeToken) {
			return _meta.GetAttributeDefinition(attributeToken).DisplayName;
		}

		public string ColumnHeadingOf(string attributeToken) {
			// The column returned by the manager is used directly, with no null check like the one
			// in CanDisplayCustomField.
			return _columnManager.GetAttributeColumn(_meta.GetAttributeDefinition(attributeToken)).ColumnHeading;
		}

		public IEnumerable<ListItem> GetDropDownValues<D>(string token, D dto) {
			// The list starts with an empty ListItem, then the retrieved values. Each value takes
			// its Value from the oid token and its Text from Name, and the query is filtered by
			// WhereNotClosed.
			return new ListItem().Concat(
				_query.ValidValuesFor<ListItem, D>(token, dto, oid => new ListItem { Value = oid.Token })
					  .Map<string>("Name", (item, name) => item.Text = name)
					  .WhereNotClosed().Retrieve()
				);
		}

		public AttributeType AttributeType(string attributeToken) {
			return _meta.GetAttributeDefinition(attributeToken).AttributeType;
		}

		public bool CanDisplayCustomField(string attributeToken) {
			IAttributeDefinition def;
			// TryGetAttributeDefinition is used so an unknown token yields false instead of
			// reaching the column manager. Its bool result is ignored and def is null-checked
			// instead.
			_meta.TryGetAttributeDefinition(attributeToken, out def);
			return null != def && _columnManager.GetAttributeColumn(def) != null;
		}
	}

}
