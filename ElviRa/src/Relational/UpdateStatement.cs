/*
 * Builds an UPDATE on one table, kept as the first FromClause with no alias. Columns can be set,
 * captured into variables, or both. Key and the Where methods all add ANDed terms to WhereClause,
 * and an OutputClause is created only when an output target is given.
 */
using System.Diagnostics;
using ElviRa.Utility.Extensions;

namespace ElviRa.Relational
{
    public class UpdateStatement : Statement, IStatementWithWhereClause, IUpdateStatement
    {
        public readonly FromClause UpdateTable;
        public readonly FromClauseCollection FromClauses;
        public readonly UpdateColumnCollection UpdateColumns;
        public readonly LogicPredicate WhereClause;
        public readonly OutputClause OutputClause;

        public UpdateStatement(string tablename, Target outputTarget = null) : base(StatementType.Update)
        {
            // A table name ending in "_Now", other than "Asset_Now", needs an output target. So
            // "Story_Now" without one fails the assertion, while "Asset_Now" or "Story" pass.
            Trace.Assert(outputTarget != null || tablename == "Asset_Now" || !tablename.EndsWithOrdinal("_Now"), "When updating assets needs to track history.");

            UpdateTable = new FromClause(this, new Table(tablename), null);
            // The update table is also the first entry of FromClauses, ahead of any From added
            // later.
            FromClauses = new FromClauseCollection { UpdateTable };
            UpdateColumns = new UpdateColumnCollection();
            WhereClause = Predicate.And();
            if (outputTarget != null) OutputClause = new OutputClause(outputTarget);
        }

        public void Update(string columnname, Expression value)
        {
            var col = new UpdateColumn(null, columnname, value);
            UpdateColumns.Add(col);
        }

        /// <summary>
        /// Unlike UpdateOrInsertStatement, a key here is just an equality in the WHERE clause.
        /// </summary>
        public void Key(string columnname, Expression value)
        {
            WhereFieldEqual(columnname, value);
        }

        /// <summary>
        /// Assign records a capture variable with no column, and UpdateAndAssign records both; each
        /// returns the column for further setup.
        /// </summary>
        public UpdateColumn Assign(Variable capture, Expression value)
        {
            var col = new UpdateColumn(capture, null, value);
            UpdateColumns.Add(col);
            return col;
        }

        public UpdateColumn UpdateAndAssign(Variable capture, string columnname, Expression value)
        {
            var col = new UpdateColumn(capture, columnname, value);
            UpdateColumns.Add(col);
            return col;
        }

        public void WhereFieldEqual(string columnname, Expression expr)
        {
            Where(Predicate.Equal(this[columnname], expr));
        }

        public void Where(Predicate pred)
        {
            WhereClause.Terms.Add(pred);
        }

        public void WhereFieldIsNull(string columnname)
        {
            Where(Predicate.IsNull(this[columnname]));
        }

        /// <summary>
        /// Fields come from the update table, so this["Name"] is the updated table's column.
        /// </summary>
        public FromClause.Field this[string columnname]
        {
            get { return UpdateTable[columnname]; }
        }


        public FromClause From(string tablename)
        {
            return From(tablename, tablename);
        }

        public FromClause From(string tablename, string alias)
        {
            return From(new Table(tablename), alias);
        }

        public FromClause From(Source source, string alias)
        {
            var fclause = new FromClause(this, source, alias);

            FromClauses.Add(fclause);

            return fclause;
        }
        
        public UpdateStatement TableLock()
        {
            UpdateTable.TableLock();
            return this;
        }
    }
}
