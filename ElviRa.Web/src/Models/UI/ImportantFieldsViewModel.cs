/*
 * Field model for a tag lookup holding plain string values, mapped through the same tagged-with
 * column data source as TaggedWithViewModel.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using Newtonsoft.Json;
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(TaggedWithColumnMappingDataSource))]
	public class ImportantFieldsViewModel : IField, IDisplayAsList
	{
		public string DisplayValue { get; set; }

		public bool IsInactive { get; set; }

		public string Label { get; set; }

		public bool IsVisible { get; set; }

		public bool IsImportant { get; set; }

		public string Name { get; set; }

		public string Token { get; set; }

		/// <summary>
		/// True only when Values is non-null and contains at least one string.
		/// </summary>
		public bool HasValue
		{
			get { return Values != null && Values.Any(); }
		}

		public IEnumerable<string> Values { get; set; }

		public bool IsEditable { get; set; }

		public bool IsRequired { get; set; }

		public string AssetType { get; set; }

		/// <summary>
		/// Fixed as "TagLookup", with no setter.
		/// </summary>
		public string FieldType
		{
			get { return "TagLookup"; }
		}
		public string TagFindUrl { get; set; }
	}
}
