/*
 * Field model for a multi-value lookup holding a list of asset links, with its column-mapping data
 * source declared by attribute. FieldType is fixed as "MultiValueLookup". HasValue is true only
 * when Values is non-null and has at least one entry. The details and hover URL templates are
 * carried as plain strings.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using Newtonsoft.Json;
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(AssetLinksColumnMappingDataSource))]
	public class AssetLinksViewModel : IField, IDisplayAsList
	{
		public string DisplayValue { get; set; }

		public bool IsInactive { get; set; }

		public string Label { get; set; }

		public bool IsVisible { get; set; }

		public bool IsCustom { get; set; }

		public bool IsImportant { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string Token { get; set; }

		public bool HasValue
		{
			get { return Values != null && Values.Any(); }
		}

		public IEnumerable<AssetLink> Values { get; set; }

		public bool IsEditable { get; set; }

		public bool IsRequired { get; set; }

		public string AssetType { get; set; }

		public string FieldType
		{
			get { return "MultiValueLookup"; }
		}

		public string DetailsUrlTemplate { get; set; }

		public string HoverUrlTemplate { get; set; }

		public bool IsCustomListType { get; set; }

		public bool IsNeverEditable { get; set; }

		public string ValidValuesFilter { get; set; }
	}
}
