namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Sql;
    using Transform;

    /// <summary>
    /// Adds a readable effective asset state to a dimension. The select picks a state code: when
    /// AssetState is 64, it takes the RollupState of the joined Status_Now row, and otherwise it
    /// takes AssetState itself. The transform reads that code as a byte and turns it into an
    /// AssetStateName from Dim.AssetState. A blank row reads Future, and a not-applicable row reads
    /// N/A.
    /// </summary>
    public class EffectiveAssetStateFieldSpecification : FieldSpecification
    {
        public EffectiveAssetStateFieldSpecification(DimensionSpecification dimension)
            : base(dimension, "EffectiveAssetState")
        {
        }

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, SqlDbType.VarChar, 20)
                       {
                           Description = "Effective Asset State",
                       };
        }

        public override string SelectExpression
        {
            // isnull gives 0 when no Status_Now row joins or its RollupState is null, so the code
            // is never null in that branch.
            get { return string.Format("_OidForEffectiveAssetState=case when AssetState=64 then isnull({0}.[RollupState],0) else AssetState end", TableAlias); }
        }

        public override ParameterizedSql JoinClause
        {
            // The status row is found through the dimension table's StatusID column, with the
            // dimension name used as the table qualifier.
            get { return (ParameterizedSql) string.Format("left join Status_Now [{0}] on [{0}].ID={1}.StatusID", TableAlias, Dimension.DimensionName); }
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            // This alias must match the one written in SelectExpression.
            var getEffectiveAssetState = inputReader.ByteGetter("_OidForEffectiveAssetState");
            // The lookup is built once per transform and then called once per row.
            var lookupAssetStateName = Lookups.GetLookupFrom<int, string>(
                "Dim.AssetState",
                "AssetStateOid",
                "AssetStateName");

            outputReader.Extend<string>(ColumnName,
                                        () =>
                                        {
                                            byte effectiveAssetState = getEffectiveAssetState();
                                            return lookupAssetStateName(effectiveAssetState);
                                        });
        }

        protected string TableAlias
        {
            get { return Name; }
        }

        public override object GetBlankValue()
        {
            return "Future";
        }

        public override object GetNotApplicableValue()
        {
            return "N/A";
        }
    }
}
