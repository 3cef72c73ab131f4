/*
 * Redirects boolean slices defined on any source fact of the workitem combination to the combined
 * Workitem fact. Each slice is cloned with FactName "Workitem", and the clone is described as an
 * inner join from its fact table column to its reference dimension.
 */
using System.Linq;
using ElviRa.Morpheus.Configuration;
using static ElviRa.Morpheus.Loaders.Fact;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomWorkitemFactBooleanRelationDescriber : ICustomRelationDescriber<CustomBooleanSlice>
	{
		private readonly AdHocDescriptorRegistry _objectDescriptions;
		private readonly string[] _workitemSourceFacts;

		public CustomWorkitemFactBooleanRelationDescriber(AdHocDescriptorRegistry objectDescriptions, WorkitemCombinationSpecification workitemSpec)
		{
			_objectDescriptions = objectDescriptions;
			// Source fact names are captured once here; HandlesIt tests slice.FactName against
			// this array.
			_workitemSourceFacts = workitemSpec.Sources.Select(source => source.Main.FactName).ToArray();
		}

		public bool HandlesIt(CustomBooleanSlice slice)
		{
			return _workitemSourceFacts.Contains(slice.FactName);
		}

		public AdHocRelationDescriptor DescribeIt(CustomBooleanSlice slice)
		{
			var workitemSlice = CloneForWorkitem(slice);
			return Describe(workitemSlice);
		}

		/// <summary>
		/// Only FactName, SliceName and AnalyticsDescription are copied, so the other values
		/// Describe reads come from the clone, not from the original slice.
		/// </summary>
		private CustomBooleanSlice CloneForWorkitem(CustomBooleanSlice slice)
		{
			return new CustomBooleanSlice
			{
				FactName = "Workitem",
				SliceName = slice.SliceName,
				AnalyticsDescription = slice.AnalyticsDescription
			};
		}

		private AdHocRelationDescriptor Describe(CustomBooleanSlice booleanSlice)
		{
			var baseTableLabel = _objectDescriptions[booleanSlice.FactTableName].ObjectName;
			// Subject name is label.column; label Workitems and column IsBlocked give
			// "Workitems.IsBlocked".
			return new AdHocRelationDescriptor(baseTableLabel + "." + booleanSlice.ColumnName,
				baseTableLabel, booleanSlice.ColumnName, null, booleanSlice.ReferenceDimension, booleanSlice.ReferenceDimensionKey,
				booleanSlice.AnalyticsDescription, "Inner Join");
		}
	}
}
