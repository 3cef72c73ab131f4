/*
 * Describes, for any multi-select custom list slice, an inner join from the slice's bridge table
 * to its list dimension table. Both table names are turned into labels through the ad hoc
 * descriptor registry.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomListSliceMultiSelectBridgeRelationDescriber : ICustomRelationDescriber<CustomListSlice>
	{
		private readonly IDimensionRegistry _dimensions;
		private readonly AdHocDescriptorRegistry _objectDescriptions;

		public CustomListSliceMultiSelectBridgeRelationDescriber(IDimensionRegistry dimensions, AdHocDescriptorRegistry objectDescriptions)
		{
			_dimensions = dimensions;
			_objectDescriptions = objectDescriptions;
		}

		/// <summary>
		/// Only the multi-select flag is tested here; unlike the other multi-select describer,
		/// there is no registry check on any table name.
		/// </summary>
		public bool HandlesIt(CustomListSlice slice)
		{
			return slice.IsMultiSelect;
		}

		public AdHocRelationDescriptor DescribeIt(CustomListSlice slice)
		{
			var bridgeTable = slice.MultiSelectBridgeTableName;
			var bridgeTableLabel = _objectDescriptions[bridgeTable].ObjectName;
			var baseTable = _objectDescriptions[slice.MultiSelectListDimTableName].ObjectName;
			var bridgeSubjectName = $"List Values for {slice.AnalyticsLabel} ({bridgeTableLabel} - {baseTable})";
			var relationName = $"{slice.AnalyticsLabel} Values";

			// Both sides join on the same column, MultiSelectBridgeListKey; with AnalyticsLabel
			// "Color" the relation is named "Color Values" and the subject "List Values for Color
			// (bridge - list)".
			return new AdHocRelationDescriptor(bridgeSubjectName, bridgeTableLabel, slice.MultiSelectBridgeListKey, null, baseTable, slice.MultiSelectBridgeListKey, relationName, "Inner Join");
		}
	}
}
