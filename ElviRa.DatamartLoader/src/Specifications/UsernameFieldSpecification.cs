/*
 * A dimension field holding a login username. It selects Login.Username through a fixed left join
 * from Login to Member on ID, into a nullable NVarChar(100) column. Its blank value reads "(No
 * <DimensionName>)".
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public class UsernameFieldSpecification : FieldSpecification
    {
        public UsernameFieldSpecification(DimensionSpecification dimension, string name) : base(dimension, name)
        {}

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, SqlDbType.NVarChar, 100) { Description = Name.Spaced() };
        }

        public override object GetBlankValue()
        {
            return "(No " + _dimension.DimensionName + ")";
        }

        public override string SelectExpression
        {
            get
            {
                // Relies on the query having a Member alias; the left join keeps members without a
                // Login row, and their username comes out null.
                return ColumnName + " = Login.Username";
            }
        }

        public override ParameterizedSql JoinClause
        {
            get { return "left join Login on Login.ID=Member.ID"; }
        }
    }
}
