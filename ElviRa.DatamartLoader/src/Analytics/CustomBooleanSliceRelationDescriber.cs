/*
 * Describes an inner-join relation from a custom boolean slice's fact table column to its
 * reference dimension. It applies only when the slice's fact table has a descriptor in the ad hoc
 * descriptor registry, and it uses that descriptor's ObjectName as the table label.
 */
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomBooleanSliceRelationDescriber : ICustomRelationDescriber<CustomBooleanSlice>
	{
		private readonly AdHocDescriptorRegistry _objectDescriptions;

		public CustomBooleanSliceRelationDescriber(AdHocDescriptorRegistry objectDescriptions)
		{
			_objectDescriptions = objectDescriptions;
		}

		/// <summary>
		/// Compares descriptor ObjectName to FactTableName, the same name Describe uses to index
		/// the registry.
		/// </summary>
		public bool HandlesIt(CustomBooleanSlice slice)
		{
			return _objectDescriptions.Descriptors().Any(d => d.ObjectName == slice.FactTableName);
		}

		public AdHocRelationDescriptor DescribeIt(CustomBooleanSlice slice)
		{
			return Describe(slice);
		}

		private AdHocRelationDescriptor Describe(CustomBooleanSlice booleanSlice)
		{
			var baseTableLabel = _objectDescriptions[booleanSlice.FactTableName].ObjectName;
			// Subject name joins label, dimension and slice; for label Orders, dimension Color and
			// slice Red it reads "Orders - Color for Red".
			return new AdHocRelationDescriptor(baseTableLabel + " - " + booleanSlice.ReferenceDimension + " for " + booleanSlice.SliceName,
				baseTableLabel, booleanSlice.ColumnName, null, booleanSlice.ReferenceDimension, booleanSlice.ReferenceDimensionKey, 
				booleanSlice.AnalyticsDescription, "Inner Join");
		}
	}
}
