/*
 * Declares a measure with no source column: the base receives the SQL literal NULL as its source.
 */
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
    public class CalculatedMeasureSpecification : MeasureSpecification
    {
        public CalculatedMeasureSpecification(string columnName) : base(columnName, "NULL")
        {}

        /// <summary>
        /// This hides the base property rather than overriding it, so callers typed as
        /// MeasureSpecification still get ColumnName=NULL.
        /// </summary>
        public new virtual string SelectExpression
        {
            get { return string.Empty; }
        }
    }
}
