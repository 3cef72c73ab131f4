/*
 * Turns a custom boolean attribute of a dimension into a text column holding the slice's true or
 * false label. The SQL parts join the CustomBoolean table, either its current rows or the rows
 * valid at a given moment, and select the value under Name. The transform then reads that bit back
 * under Name and writes the matching label under ColumnName.
 */
namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Configuration;
    using Sql;
    using Transform;

    public class CustomBooleanFieldSpecification : FieldSpecification
    {
        private readonly CustomBooleanSlice _slice;
        private string _prefix;

        public CustomBooleanFieldSpecification(DimensionSpecification dimension, CustomBooleanSlice slice)
            : base(dimension, slice.SliceName)
        {
            _slice = slice;
        }

        public override Column GetColumn()
        {
            // The column is text rather than bit because the transform stores the slice's TrueName
            // or FalseName label, not the flag.
            return new Column(ColumnName, SqlDbType.NVarChar, 100)
                       {
                           Description = _slice.AnalyticsLabel,
                           Explanation = _slice.AnalyticsDescription,
                       };
        }

        public override string SelectExpression
        {
            // isnull turns a missing CustomBoolean row into 0, so an entity with no value gets
            // FalseName rather than a null.
            get { return Name + "=isnull(" + TableAlias + ".Value, 0)"; }
        }

        protected string TableAlias
        {
            get { return Name; }
        }

        public override ParameterizedSql JoinClause
        {
            // Only rows whose AuditEnd is null match, so this join reads the current value; the
            // attribute definition is bound to the ? placeholder.
            get { return new ParameterizedSql(string.Format("left join CustomBoolean {0} on {0}.ID={1} and {0}.Definition=? and {0}.AuditEnd is null", TableAlias, Dimension.SourceID), _slice.AttributeDefinition); }
        }

        public override ParameterizedSql JoinAtClause(Moment moment)
        {
            // Matches the row whose audit window contains moment.Id: AuditBegin <= moment <
            // AuditEnd, with a null AuditEnd counting as still open.
            return new ParameterizedSql(string.Format("left join CustomBoolean {0} on {0}.ID={1} and {0}.Definition=? and {0}.[AuditBegin]<={2} and ({0}.[AuditEnd] is null or {2}<{0}.[AuditEnd])", TableAlias, Dimension.SourceID, moment.Id), _slice.AttributeDefinition);
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            var getBool = inputReader.ValueGetter<bool>(Name);
            // The getter reads the alias from SelectExpression (Name), while the label is written
            // under ColumnName, which may carry a prefix.
            outputReader.Extend<string>(ColumnName, () => getBool() ? _slice.TrueName : _slice.FalseName);
        }

        protected override string ColumnNamePrefix
        {
            // A prefix set through Prefix takes precedence; until one is set, the base prefix is
            // used.
            get { return _prefix ?? base.ColumnNamePrefix; }
        }

        public CustomBooleanFieldSpecification Prefix(string prefix)
        {
            _prefix = prefix;
            return this;
        }

        public override object GetNotApplicableValue()
        {
            return "N/A";
        }

        public override object GetBlankValue()
        {
            // For example, a dimension named Project gives "(No Project)".
            return "(No " + _dimension.DimensionName + ")";
        }
    }
}
