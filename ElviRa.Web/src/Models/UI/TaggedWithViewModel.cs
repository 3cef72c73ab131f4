/*
 * Field model for a tag lookup on an asset, carrying the tag strings, a find URL, a map of tag
 * colors and a default color.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using Newtonsoft.Json;
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(TaggedWithColumnMappingDataSource))]
	public class TaggedWithViewModel : IField, IDisplayAsList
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
			// True only when Values is non-null and has at least one tag.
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

		public IDictionary<string, string> TagColors { get; set; }

		public string DefaultTagColor { get; set; }
	}
}
