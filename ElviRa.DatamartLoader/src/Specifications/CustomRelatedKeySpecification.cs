/*
 * A variant of the custom related field that yields a key into another dimension instead of a
 * looked-up value. The related field is that dimension's Key. Each row's ForeignID is turned into
 * a key with DimensionKeyFieldSpecification.GetKey. ForeignKey declares a reference from this
 * column to the related dimension's key column.
 */
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications
{
    public class CustomRelatedKeySpecification : CustomRelatedFieldSpecification
    {
        private readonly DimensionSpecification _relatedDimension;

        public CustomRelatedKeySpecification(DimensionSpecification dimension, string name, string attributeDefinition, DimensionSpecification relatedDimension, string description, string explanation) : base(dimension, name, attributeDefinition, relatedDimension.Key, description, explanation)
        {
            _relatedDimension = relatedDimension;
        }

        public override Column GetColumn()
        {
            // Builds a plain Column rather than a NullableColumn, and falls back to Name when no
            // description was given.
            return new Column(ColumnName, System.Data.SqlDbType.Int)
            {
                Description = _description ?? Name,
                Explanation = _explanation,
                ExcludedFromAdHoc = ExcludedFromAdHoc,
            };
        }

        public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader)
        {
            var getOid = inputReader.ValueGetter<int?>(SelectAlias);
            // Overrides the base transform, so no lookup into the related table happens. GetKey
            // receives the nullable oid, which is null when the left join found no CustomRelation
            // row.
            outputReader.Extend(ColumnName, () => DimensionKeyFieldSpecification.GetKey(getOid()));
        }

        public override ForeignKeySpecification ForeignKey
        {
            get { return new ForeignKeySpecification(TableName, new[]{ColumnName}, _relatedDimension.TableName, new[]{_relatedDimension.Key.ColumnName}); }
        }
    }
}
