/*
 * Field model for rich text content.
 */
namespace ElviRa.Web.Models.UI
{
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(RichTextFieldColumnMappingDataSource))]
	public class RichTextFieldViewModel : IField
	{
		public string Label { get; set; }

		public string Value { get; set; }

		public bool IsVisible { get; set; }

		public bool IsImportant { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public bool IsEditable { get; set; }

		public bool IsNeverEditable { get; set; }

		public bool IsRequired { get; set; }

		public string FieldType { get; set; }

		public bool IsCustom { get; set; }

		/// <summary>
		/// Null, empty or whitespace-only values count as no value; unlike the text and list
		/// fields, the string "NULL" counts as a value here.
		/// </summary>
		public bool HasValue { get { return !string.IsNullOrWhiteSpace(Value); } }
	}
}
