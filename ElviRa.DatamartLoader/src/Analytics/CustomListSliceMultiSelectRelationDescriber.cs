/*
 * Describes, for a multi-select custom list slice, an auto-reversing inner join from the slice's
 * bridge table to its dimension table, keyed on the dimension's key column on both sides.
 * Dimension table names first pass through MapTableName, so a few dimensions are looked up in the
 * registry under their view names instead.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomListSliceMultiSelectRelationDescriber : ICustomRelationDescriber<CustomListSlice>
	{
		private readonly IDimensionRegistry _dimensions;
		private readonly AdHocDescriptorRegistry _objectDescriptions;

		public CustomListSliceMultiSelectRelationDescriber(IDimensionRegistry dimensions, AdHocDescriptorRegistry objectDescriptions)
		{
			_dimensions = dimensions;
			_objectDescriptions = objectDescriptions;
		}

		public bool HandlesIt(CustomListSlice slice)
		{
			// The registry is checked against the mapped name, which is the same name DescribeIt
			// indexes with.
			return _objectDescriptions.Descriptors().Any(d => d.ObjectName == MapTableName(slice.DimTableName)) && slice.IsMultiSelect;
		}

		public AdHocRelationDescriptor DescribeIt(CustomListSlice slice)
		{
			var baseTable = _objectDescriptions[MapTableName(slice.DimTableName)].ObjectName;
			var bridgeTable = slice.MultiSelectBridgeTableName;
			var bridgeTableLabel = _objectDescriptions[bridgeTable].ObjectName;
			var bridgeSubjectName = $"MultiSelect Attribute to {slice.ReferenceDimension} Values ({baseTable} - {bridgeTableLabel})";
			var baseKey = _dimensions.GetDimension(slice.DimName).Key.ColumnName;

			// The same key column serves both sides, AnalyticsLabel fills the fourth argument, and
			// AutoReverse is set on the descriptor.
			return new AdHocRelationDescriptor(bridgeSubjectName, bridgeTableLabel, baseKey, slice.AnalyticsLabel, baseTable, baseKey, null, "Inner Join")
			{ AutoReverse = true };
		}

		/// <summary>
		/// Dim.Epic gives Dim.EpicView, Dim.Theme gives Dim.ThemeView and Dim.Project gives
		/// Dim.MyProjects; any other name, null included, comes back unchanged.
		/// </summary>
		public string MapTableName(string assetTableName)
		{
			if (DimsWithViews.Contains(assetTableName))
			{
				if (assetTableName == "Dim.Project")
					return "Dim.MyProjects";
				return assetTableName + "View";
			}
			return assetTableName;
		}

		private static readonly List<string> DimsWithViews = new List<string> { "Dim.Epic", "Dim.Theme", "Dim.Project" };
	}
}
