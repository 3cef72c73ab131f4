/*
 * Base for fields whose value belongs to another dimension. A subclass supplies the SQL expression
 * for the related oid, which is selected as "_OidFor" plus Name. The transform looks that oid up
 * in the related field's table, keyed by the related dimension's business key column, and writes
 * the related field's value. Column type and size are copied from the related column. Blank and
 * not-applicable values come from the related field, except that string and username fields get
 * "(No <DimensionName>)" as their blank value.
 */
using System;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public abstract class RelatedFieldSpecificationBase : FieldSpecification
    {
        protected FieldSpecification _relatedField;
        protected readonly string _description;
        protected readonly string _explanation;

        /// <summary>
        /// For example, CustomRelatedFieldSpecification returns its alias plus ".ForeignID".
        /// </summary>
        protected abstract string SourceColumnName { get; }

        protected RelatedFieldSpecificationBase(DimensionSpecification dimension, string name, FieldSpecification relatedField, string description, string explanation) : base(dimension, name)
        {
            _relatedField = relatedField;
            _description = description;
            _explanation = explanation;
        }

        public override string SelectExpression
        {
            get { return SelectAlias + "=" + SourceColumnName; }
        }

        protected string SelectAlias
        {
            // Built from Name, not ColumnName, so changing the column-name prefix does not change
            // the alias.
            get { return "_OidFor" + Name; }
        }

        protected FieldSpecification RelatedField
        {
            get { return _relatedField; }
        }

        public override Column GetColumn()
        {
            // The related field's column is built each time, only to copy its Type and Size.
            var relatedColumn = RelatedField.GetColumn();
            return new NullableColumn(ColumnName, relatedColumn.Type, relatedColumn.Size)
            {
                Description = _description ?? Name.Spaced(),
                Explanation = _explanation,
                ExcludedFromAdHoc = ExcludedFromAdHoc,
                HideInAdHoc = HideAdHocColumn,
            };
        }

        public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader)
        {
            var getOid = inputReader.ValueGetter<int?>(SelectAlias);
            // Built once per ExtendTransform call and reused for every row.
            var lookupValue = Lookups.GetLookupFrom<int?, object>(RelatedField.TableName, RelatedField.Dimension.BusinessKey.ColumnName, RelatedField.ColumnName);
            outputReader.Extend(ColumnName, () =>
            {
                var oid = getOid();
                // A null oid yields null directly, skipping the lookup.
                if (!oid.HasValue)
                    return null;
                else
                    return lookupValue(oid);
            });
        }

        public override object GetNotApplicableValue()
        {
            return _relatedField.GetNotApplicableValue();
        }

        public override object GetBlankValue()
        {
            // IsAssignableFrom also matches subclasses of the two field types.
            var fieldType = _relatedField.GetType();
            if (typeof(StringFieldSpecification).IsAssignableFrom(fieldType) || typeof(UsernameFieldSpecification).IsAssignableFrom(fieldType))
            {
                // Uses this field's own dimension name, not the related field's.
                return "(No " + _dimension.DimensionName + ")";
            }
            return _relatedField.GetBlankValue();
        }
    }
}
