/*
 * Exposes eight read-only custom configuration collections. Single-select and multi-select list
 * slices share the CustomListSlices type, so only the property read tells them apart.
 */
namespace ElviRa.Morpheus
{
	public interface ICustomConfiguration
	{
		Configuration.CustomListDimensions CustomListDimensions { get; }
		Configuration.CustomListSlices CustomListSlices { get; }
		Configuration.CustomListSlices CustomMultiSelectListSlices { get; }
		Configuration.CustomBooleanSlices CustomBooleanSlices { get; }
		Configuration.CustomNumericMeasures CustomNumericMeasures { get; }
		Configuration.CustomDateSlices CustomDateSlices { get; }
		Configuration.CustomTextValues CustomTextValues { get; }
		Configuration.CustomTagValues CustomTagValues { get; }
	}
}
