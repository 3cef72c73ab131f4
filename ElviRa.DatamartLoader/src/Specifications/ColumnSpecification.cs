/*
 * Produces the SQL Column definition for one specified column.
 */
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
	public interface ColumnSpecification
	{
		Column GetColumn();
	}
}
