/*
 * Named list types for the relational statement model, each a plain List of one element type with
 * no behaviour beyond its constructors.
 */
using System.Collections.Generic;

namespace ElviRa.Relational
{
    public class ExpressionCollection : List<Expression>
    {
    }

    public class PredicateCollection : List<Predicate>
    {
    }

    public class VariableCollection : List<Variable>
    {
    }

    public class TempTableCollection : List<TempTableBase>
    {
    }

    public class SelectStatementCollection : List<SelectStatement>
    {
    }

    public class SelectColumnCollection : List<SelectColumn>
    {
    }

    public class AssignColumnCollection : List<AssignColumn>
    {
    }

    public class UpdateColumnCollection : List<UpdateColumn>
    {
    }

    public class InsertColumnCollection : List<InsertColumn>
    {
    }

    public class TableColumnCollection : List<TableColumn>
    {
    }

    public class ParameterCollection : List<Parameter>
    {
    }

    /// <summary>
    /// Holds DataTable results; the capacity constructor only presizes the underlying list, as with
    /// List&lt;T&gt;.
    /// </summary>
    public class ResultCollection : List<System.Data.DataTable>
    {
        public ResultCollection() {}

        public ResultCollection(int capacity) : base(capacity)
        {
        }
    }
}
