/*
 * Field models for a single-value list selection; ColoredListViewModel adds a color name and
 * declares its own column data source.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(ListColumnMappingDataSource))]
	public class ListViewModel : IField, IDisplayAsList
	{
		public string AssetType { get; set; }

		/// <summary>
		/// Fixed as "List" for both classes here.
		/// </summary>
		public string FieldType { get { return "List"; } }

		public string Label { get; set; }

		public string Value { get; set; }

		public string DisplayValue { get; set; }

		public bool IsVisible { get; set; }

		public bool IsImportant { get; set; }

		public bool IsInactive { get; set; }

		public bool IsRequired { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public bool IsCustom { get; set; }

		/// <summary>
		/// The literal string "NULL" counts as no value, as do null, empty and whitespace; for
		/// example, "NULL" and " " both give false.
		/// </summary>
		public bool HasValue
		{
			get { return !(string.IsNullOrWhiteSpace(Value) || Value == "NULL"); }
		}

		public string OptionsUrl { get; set; }

		public bool IsEditable { get; set; }

		public bool IsNeverEditable { get; set; }

		public string HoverUrlTemplate { get; set; }
	}

	[ColumnMappingDataSource(typeof(ColoredListColumnMappingDataSource))]
	public class ColoredListViewModel : ListViewModel
	{
		public string ColorName { get; set; }
	}

}
