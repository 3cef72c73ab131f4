/*
 * An immutable description of one join: the table, its alias, and the PKColumn and FKColumn
 * expressions to equate. FactSpecification.JoinAsset builds these with PKColumn set to the alias
 * plus ".ID".
 */
namespace ElviRa.Morpheus.Specifications
{
    public class JoinSpecification
    {
        public readonly string Table;
        public readonly string Alias;
        public readonly string PKColumn;
        public readonly string FKColumn;

        public JoinSpecification(string table, string alias, string pkcolumn, string fkColumn)
        {
            Table = table;
            Alias = alias;
            PKColumn = pkcolumn;
            FKColumn = fkColumn;
        }
    }
}
