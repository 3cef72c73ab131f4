/*
 * Field model for plain text that also carries an IsDeferred flag.
 */
namespace ElviRa.Web.Models.UI
{
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(TextFieldColumnMappingDataSource))]
	public class TextFieldViewModel : IField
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

		public bool HasValue
		{
			// Treats null, whitespace and the literal "NULL" as empty; the comparison is
			// case-sensitive, so "NULL" gives false while "null" gives true.
			get { return !(string.IsNullOrWhiteSpace(Value) || Value == "NULL"); }
		}
		public bool IsDeferred { get; set; }
	}
}
