/*
 * Defines a dimension's Oid field. It is a nullable int column hidden in ad hoc, filled by
 * selecting the dimension's SourceID under the column's own name.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public class BusinessKeyFieldSpecification : FieldSpecification
    {
        public BusinessKeyFieldSpecification(DimensionSpecification dimension) : base(dimension, "Oid")
        {}

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, SqlDbType.Int) { Description = Name.Spaced(), HideInAdHoc = 1 };
        }

        public override string SelectExpression
        {
            // The alias is ColumnName itself, so the selected value lands directly in the target
            // column without a transform step.
            get { return SelectAlias + "=" + _dimension.SourceID; }
        }

        private string SelectAlias
        {
            get { return ColumnName; }
        }
    }
}
