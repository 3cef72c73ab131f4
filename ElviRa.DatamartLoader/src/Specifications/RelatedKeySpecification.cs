/*
 * Defines a dimension field that stores an integer key of a related dimension. The source query
 * selects the source column under an alias built from the field name. During the transform, the
 * value read back under that alias is passed through DimensionKeyFieldSpecification.GetKey to fill
 * the output column. ExtendTransform looks the value up by the same alias, so SelectExpression
 * must be part of the input query for it to succeed.
 */
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications
{
	/// <summary>
	/// A dimension field that stores another dimension's key, converted from a source id, with an
	/// optional foreign key to that dimension.
	/// </summary>
	public class RelatedKeySpecification : FieldSpecification
	{
		private readonly string _sourceColumnName;
	    private readonly DimensionSpecification _relatedDimension;
	    private readonly string _description;
	    private readonly string _explanation;

	    /// <summary>
	    /// Leaves both description and explanation null, so the column description falls back to
	    /// Name.
	    /// </summary>
	    public RelatedKeySpecification(DimensionSpecification dimension, string name, string sourceColumnName, DimensionSpecification relatedDimension) : this(dimension, name, sourceColumnName, relatedDimension, null, null)
	    {}

	    /// <summary>
	    /// Supplies only the explanation; the description stays null.
	    /// </summary>
	    public RelatedKeySpecification(DimensionSpecification dimension, string name, string sourceColumnName, DimensionSpecification relatedDimension, string explanation) : this(dimension, name, sourceColumnName, relatedDimension, null, explanation)
	    {}

	    public RelatedKeySpecification(DimensionSpecification dimension, string name, string sourceColumnName, DimensionSpecification relatedDimension, string description, string explanation) : base(dimension, name)
        {
            _sourceColumnName = sourceColumnName;
            _relatedDimension = relatedDimension;
            _description = description;
            _explanation = explanation;
        }

        /// <summary>
        /// Not nullable: missing references get -1 and not-applicable ones get -2, never null.
        /// </summary>
        public override Column GetColumn()
        {
            return new Column(ColumnName,System.Data.SqlDbType.Int)
            {
                Description = _description ?? Name,
                Explanation = _explanation,
                ExcludedFromAdHoc = ExcludedFromAdHoc,
                HideInAdHoc = HideAdHocColumn,
            };
        }

        public override string SelectExpression
        {
            // Builds an alias assignment, e.g. Name "Customer" and source column "CustomerId" give
            // "_OidForCustomer=CustomerId".
            get { return SelectAlias + "=" + SourceColumnName; }
        }

        protected string SelectAlias
        {
            // The prefix keeps this alias distinct from ColumnName, and ExtendTransform reads the
            // value back by this same alias.
            get { return "_OidFor" + Name; }
        }
        protected string SourceColumnName
        {
            get { return _sourceColumnName; }
        }

        public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader)
        {
            // The value is read as a nullable int and passed unchanged to GetKey.
            var getOid = inputReader.ValueGetter<int?>(SelectAlias);
            // The lambda runs per output row, calling getOid each time to fetch that row's value.
            outputReader.Extend(ColumnName, ()=>DimensionKeyFieldSpecification.GetKey(getOid()));
        }

        public override object GetBlankValue()
        {
            return -1;
        }

        public override object GetNotApplicableValue()
        {
            return -2;
        }

        /// <summary>
        /// No foreign key is emitted when no related dimension was given.
        /// </summary>
        public override ForeignKeySpecification ForeignKey
        {
            get
            {
                if(_relatedDimension != null)
                {
                    // A single-column key from this table's ColumnName to the related dimension's
                    // key column.
                    return new ForeignKeySpecification(TableName, new[] {ColumnName}, _relatedDimension.TableName, new[] {_relatedDimension.Key.ColumnName});
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
