/*
 * A dimension field copied from a source column with a given SQL type and size. The select writes
 * ColumnName=source with no alias. The column carries the description, which defaults to the
 * spaced Name, along with the explanation and ad hoc flags.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public class NativeFieldSpecification : FieldSpecification
    {
        /// <summary>
        /// Protected so that subclasses such as DateKeyFieldSpecification can build their own
        /// select expressions from it.
        /// </summary>
        protected readonly string _sourceColumn;

        /// <summary>
        /// Passes a null description, so GetColumn falls back to Name.Spaced().
        /// </summary>
        public NativeFieldSpecification(DimensionSpecification dimension, string name, string sourceColumn, SqlDbType columnType, int columnSize, string explanation)
            : this(dimension, name, sourceColumn, columnType, columnSize, null, explanation)
        { }

        public NativeFieldSpecification(DimensionSpecification dimension, string name, string sourceColumn, SqlDbType columnType, int columnSize, string description, string explanation)
            : base(dimension, name)
        {
            _sourceColumn = sourceColumn;
            _columnType = columnType;
            _columnSize = columnSize;
            _description = description;
            _explanation = explanation;
        }

        readonly SqlDbType _columnType;
        readonly int _columnSize;
        readonly string _description;
        readonly string _explanation;

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, _columnType, _columnSize)
            {
                Description = _description ?? Name.Spaced(),
                Explanation = _explanation,
                ExcludedFromAdHoc = ExcludedFromAdHoc,
                HideInAdHoc = HideAdHocColumn,
            };
        }

        public override string SelectExpression
        {
            // The alias is the output column itself, unlike the aliased DateKey subclass.
            get { return ColumnName + "=" + _sourceColumn; }
        }
    }
}
