/*
 * Describes an auto-reversing left outer join from a custom tag's dimension table to its tag
 * bridge table. It applies when the dimension table has a descriptor in the ad hoc registry, and
 * both tables are labelled through that registry.
 */
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomTagRelationDescriber : ICustomRelationDescriber<CustomTagValue>
	{
		private readonly IDimensionRegistry _dimensions;
		private readonly AdHocDescriptorRegistry _objectDescriptions;

		public CustomTagRelationDescriber(IDimensionRegistry dimensions, AdHocDescriptorRegistry objectDescriptions)
		{
			_dimensions = dimensions;
			_objectDescriptions = objectDescriptions;
		}

		public bool HandlesIt(CustomTagValue slice)
		{
			return _objectDescriptions.Descriptors().Any(d => d.ObjectName == slice.DimTableName);
		}

		public AdHocRelationDescriptor DescribeIt(CustomTagValue slice)
		{
			var baseTable = _objectDescriptions[slice.DimTableName].ObjectName;
			var bridgeTable = slice.CustomTagBridgeTableName;
			var bridgeTableLabel = _objectDescriptions[bridgeTable].ObjectName;
			var bridgeSubjectName = $"Custom Tag Values ({baseTable} - {bridgeTableLabel})";
			var baseKey = _dimensions.GetDimension(slice.DimName).Key.ColumnName;
			// The bridge side joins on the fixed column AssetKey, whatever the dimension's own key
			// column is called.
			var bridgeControlKeyName = "AssetKey";

			// A left outer join keeps dimension rows that have no tag rows in the bridge.
			return new AdHocRelationDescriptor(bridgeSubjectName, baseTable, baseKey, null, bridgeTableLabel, bridgeControlKeyName, slice.AnalyticsLabel, "Left Outer Join")
			{ AutoReverse = true };
		}
	}
}
