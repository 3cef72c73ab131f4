/*
 * Turns a single-select custom list slice on a known fact table into an inner-join relation
 * between that fact table and its reference dimension.
 */
using System.Linq;
using ElviRa.Morpheus.Configuration;

namespace ElviRa.Morpheus.Analytics {
    public class CustomListSliceRelationDescriber : ICustomRelationDescriber<CustomListSlice> {
        private readonly IDimensionRegistry _dimensions;
        private readonly AdHocDescriptorRegistry _objectDescriptions;

        public CustomListSliceRelationDescriber(IDimensionRegistry dimensions, AdHocDescriptorRegistry objectDescriptions) {
            _dimensions = dimensions;
            _objectDescriptions = objectDescriptions;
        }

        public bool HandlesIt(CustomListSlice slice) {
            // Both tests must pass, so multi-select slices are never handled here.
            return _objectDescriptions.Descriptors().Any(d => d.ObjectName == slice.FactTableName) && !slice.IsMultiSelect;
        }

        /// <summary>
        /// Both descriptors are fetched by name, and the indexer throws if either is missing. For
        /// example, fact Fact.X, dimension Y and slice S give the relation "Fact.X - Dim.Y for S".
        /// It joins the slice column to the dimension key and labels the dimension side with
        /// AnalyticsDescription.
        /// </summary>
        public AdHocRelationDescriptor DescribeIt(CustomListSlice slice) {
            var fact = _objectDescriptions[slice.FactTableName];
            var dimension = _objectDescriptions["Dim." + slice.ReferenceDimension];

            var object1 = dimension.ObjectName;
            var object2 = fact.ObjectName;

            var name = string.Format("{0} - {1} for {2}", object2, object1, slice.SliceName);
            var key = _dimensions.GetDimension(slice.ReferenceDimension).Key;
            return new AdHocRelationDescriptor(name, object2, slice.ColumnName, null, object1, key.ColumnName, slice.AnalyticsDescription);
        }
    }
}
