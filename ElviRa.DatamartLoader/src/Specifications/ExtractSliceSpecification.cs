/*
 * A fact slice copied from one source column. The select puts the column under an "_OidFor" alias,
 * and the transform reads that value as a nullable int and converts it to a dimension key with
 * DimensionKeyFieldSpecification.GetKey.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications
{
    public class ExtractSliceSpecification : SliceSpecification
    {
        protected readonly string SourceColumn;

        /// <summary>
        /// The column name also serves as the description, and the explanation starts as null.
        /// </summary>
        public ExtractSliceSpecification(string columnName, string sourceColumn) : base(columnName, columnName, null)
        {
            SourceColumn = sourceColumn;
        }

        public override string SelectExpression
        {
            get { return SelectAlias + "=" + SourceColumn; }
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            var getOid = inputReader.ValueGetter<int?>(SelectAlias);
            // GetKey receives null when the source column is null.
            outputReader.Extend(ColumnName, () => DimensionKeyFieldSpecification.GetKey(getOid()));
        }

        protected string SelectAlias
        {
            //NOTE: This has to be unique enough so that it never occurs in a data field
            get { return "_OidFor" + ColumnName; }
        }
    }
}
