/*
 * Field model for a checkbox whose nullable Value tells an unset box apart from false.
 */
namespace ElviRa.Web.Models.UI
{
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(CheckBoxColumnMappingDataSource))]
	public class CheckBoxFieldViewModel : IField
	{
		public string Label { get; set; }
		public bool? Value { get; set; }

		public bool IsVisible { get; set; }

		public string Name { get; set; }
		public string Description { get; set; }

		public bool IsEditable { get; set; }
		public bool IsNeverEditable { get; set; }

		public bool IsRequired { get; set; }
		public bool IsImportant { get; set; }

		public string FieldType { get; set; }

		public bool IsCustom { get; set; }

		/// <summary>
		/// False only when Value is null, so an explicit false still counts as a value.
		/// </summary>
		public bool HasValue { get { return Value.HasValue; } }
	}
}
