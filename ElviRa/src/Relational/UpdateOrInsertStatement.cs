/*
 * Builds an update-or-insert statement on one table. Key columns identify the row, insert columns
 * hold the values, and extra FROM sources and WHERE predicates narrow it; the InsertIfNoUpdate
 * flag starts true. Values can be added directly or through the Set(..).To(..) and
 * Where(..).Is(..) builders.
 */
namespace ElviRa.Relational
{
    public class UpdateOrInsertStatement : Statement, IStatementWithWhereClause, IUpdateStatement
    {
        public readonly string TableName;
        public readonly FromClauseCollection FromClauses;

        public readonly InsertColumnCollection KeyColumns;
        public readonly InsertColumnCollection InsertColumns;
        public readonly LogicPredicate WhereClause;

        public bool InsertIfNoUpdate;

        public UpdateOrInsertStatement(string tablename) : base(StatementType.UpdateOrInsert)
        {
            TableName = tablename;

            FromClauses = new FromClauseCollection();

            KeyColumns = new InsertColumnCollection();
            InsertColumns = new InsertColumnCollection();
            // Every predicate added later is ANDed into this clause.
            WhereClause = Predicate.And();

            InsertIfNoUpdate = true;
        }

        public FromClause From(string tablename)
        {
            return From(tablename, tablename);
        }

        public FromClause From(string tablename, string alias)
        {
            // The new clause has this statement as its parent, so its On conditions land in
            // WhereClause.
            var fclause = new FromClause(this, new Table(tablename), alias);
            FromClauses.Add(fclause);

            return fclause;
        }

        /// <summary>
        /// Key and Update build the same InsertColumn kind; they differ only in which list receives
        /// it.
        /// </summary>
        public void Key(string columnname, Expression value)
        {
            var col = new InsertColumn(columnname, value);
            KeyColumns.Add(col);
        }

        public void Update(string columnname, Expression value)
        {
            var col = new InsertColumn(columnname, value);
            InsertColumns.Add(col);
        }

        public void Where(Predicate pred)
        {
            WhereClause.Terms.Add(pred);
        }

        /// <summary>
        /// Fluent helpers: stmt.Where("ID").Is(id).Set("Name").To(name) adds one key column and one
        /// update column and returns the statement.
        /// </summary>
        public class UpdateColumnBuilder
        {
            private readonly UpdateOrInsertStatement _parentStatement;
            private readonly string _columnname;

            public UpdateColumnBuilder(UpdateOrInsertStatement parentStatement, string columnname)
            {
                _parentStatement = parentStatement;
                _columnname = columnname;
            }

            public UpdateOrInsertStatement To(Expression value)
            {
                _parentStatement.Update(_columnname, value);
                return _parentStatement;
            }
        }

        public class KeyColumnBuilder
        {
            private readonly UpdateOrInsertStatement _parentStatement;
            private readonly string _columnname;

            public KeyColumnBuilder(UpdateOrInsertStatement parentStatement, string columnname)
            {
                _parentStatement = parentStatement;
                _columnname = columnname;
            }

            public UpdateOrInsertStatement Is(Expression value)
            {
                _parentStatement.Key(_columnname, value);
                return _parentStatement;
            }
        }

        public UpdateColumnBuilder Set(string columnname)
        {
            return new UpdateColumnBuilder(this, columnname);
        }

        /// <summary>
        /// Where is overloaded by argument: a column name starts a key-column builder, while a
        /// Predicate goes into WhereClause.
        /// </summary>
        public KeyColumnBuilder Where(string columnname)
        {
            return new KeyColumnBuilder(this, columnname);
        }
    }
}
