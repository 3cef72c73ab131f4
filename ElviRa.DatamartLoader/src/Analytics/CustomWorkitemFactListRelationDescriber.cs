/*
 * Describes single-select custom list slices from workitem source facts as an inner join from the
 * combined workitem table's column to the key column of the slice's reference dimension. Table and
 * key names come from the workitem and dimension specifications rather than from the ad hoc
 * registry.
 */
using System.Linq;
using ElviRa.Morpheus.Configuration;
using static ElviRa.Morpheus.Loaders.Fact;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomWorkitemFactListRelationDescriber : ICustomRelationDescriber<CustomListSlice>
	{
		private readonly IDimensionRegistry _dimensions;
		private readonly WorkitemCombinationSpecification _workitemSpec;
		private readonly string[] _workitemSourceFacts;

		public CustomWorkitemFactListRelationDescriber(IDimensionRegistry dimensions, WorkitemCombinationSpecification workitemSpec)
		{
			_dimensions = dimensions;
			_workitemSpec = workitemSpec;
			_workitemSourceFacts = workitemSpec.Sources.Select(source => source.Main.FactName).ToArray();
		}

		public bool HandlesIt(CustomListSlice slice)
		{
			// Multi-select slices are excluded here and left to the multi-select describers.
			return slice.FactName.IsIn(_workitemSourceFacts) && !slice.IsMultiSelect;
		}

		public AdHocRelationDescriptor DescribeIt(CustomListSlice slice)
		{
			// The combined workitem table is used instead of the slice's own source fact table.
			var factTableName = _workitemSpec.TableName;
			var factColumnName = slice.ColumnName;
			var dimensionSpec = _dimensions.GetDimension(slice.ReferenceDimension);
			var dimTableName = dimensionSpec.TableName;
			var dimColumnName = dimensionSpec.Key.ColumnName;

			// Subject name is the raw "table.column" pair, not a registry label.
			return new AdHocRelationDescriptor($"{factTableName}.{factColumnName}", factTableName, factColumnName, null, dimTableName, dimColumnName,
				slice.AnalyticsDescription, "Inner Join");
		}
	}
}
