/*
 * A slice for a source column from an optional table. Besides the oid alias, it reads a boolean
 * validity column and passes both values to GetKey.
 */
using System.Data;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
    public class OptionalExtractSliceSpecification : ExtractSliceSpecification
    {
        private readonly string _isValidColumn;

        public OptionalExtractSliceSpecification(string columnName, string sourceColumn, string isValidColumn) : base(columnName, sourceColumn)
        {
            _isValidColumn = isValidColumn;
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            var getOid = inputReader.ValueGetter<int?>(SelectAlias);
            // This class's SelectExpression does not select the validity column, so the query must
            // supply a column with this name elsewhere.
            var getIsValid = inputReader.ValueGetter<bool>(_isValidColumn);
            outputReader.Extend(ColumnName,()=>DimensionKeyFieldSpecification.GetKey(getOid(),getIsValid()));
        }
    }
}
