/*
 * Models a SQL DELETE on one table. Predicates are added to one AND clause, and columns of the
 * removed rows can be requested as a result set. The indexer builds Field expressions for columns
 * being tested, and Capture builds DeletedField expressions for values of deleted rows. As an
 * IResultProducer it expects one result table when any column is selected and none otherwise; Add
 * stores that table and Reset clears it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

namespace ElviRa.Relational
{
    public class DeleteStatement : Statement, IResultProducer
    {
        public class Field : Expression
        {
            #region Constructor

            public readonly DeleteStatement Delete;

            public readonly string ColumnName;

            internal Field(DeleteStatement delete, string columnname)
                : base(ExpressionType.DeleteField)
            {
                Delete = delete;
                ColumnName = columnname;
            }

            #endregion
        }

        public class DeletedField : Expression
        {
            #region Constructor

            public readonly DeleteStatement Delete;

            public readonly string ColumnName;

            internal DeletedField(DeleteStatement delete, string columnname)
                : base(ExpressionType.DeletedField)
            {
                Delete = delete;
                ColumnName = columnname;
            }

            #endregion
        }

        public readonly string TableName;
		public readonly SelectColumnCollection SelectColumns;
		public readonly LogicPredicate WhereClause;

        public Variable RowCount;

		public DeleteStatement(string tablename)
            : base(StatementType.Delete)
		{
			TableName = tablename;
			// The where clause starts as an AND built from a null term list; Where,
			// WhereFieldEqual and WhereFieldIsNull add to its Terms, so every added condition must
			// hold.
			WhereClause = Predicate.And((IEnumerable<Predicate>)null);
			SelectColumns = new SelectColumnCollection();
		}

		public void WhereFieldEqual(string columnname, Expression expr)
		{
			Where(Predicate.Equal(this[columnname], expr));
		}

		public void WhereFieldIsNull(string columnname)
		{
			Where(Predicate.IsNull(this[columnname]));
		}

		public void Where(Predicate pred) 
		{
			WhereClause.Terms.Add(pred);
		}

		public DeleteStatement.Field this[string columnname]
		{
			// Each lookup creates a new Field, so two lookups of the same name give distinct
			// objects.
			get { return new DeleteStatement.Field(this, columnname); }
		}

		public SelectColumn Capture(string columnname)
		{
			// A captured column is selected with a null alias.
			return Select(new DeleteStatement.DeletedField(this, columnname), null);
		}

		public SelectColumn Select(Expression expr, string alias) 
		{
			// The index is the count before adding; the third column selected gets index 2.
			SelectColumn sc = new SelectColumn(expr, alias, SelectColumns.Count); 
			SelectColumns.Add(sc);
			return sc;
		}

		int IResultProducer.ExpectedCount 
		{
			// At least one selected column means one result set is expected; with none, no result
			// set is expected.
			get { return SelectColumns.Count > 0 ? 1 : 0; }
		}


		private DataTable _result;

		void IResultProducer.Add(DataTable result) 
		{
			// Only one result is kept per run; a second Add before Reset throws.
			if(_result != null) 
			{
				throw new InvalidOperationException("Delete statement already has a result set");
			}
			_result = result;
		}

		void IResultProducer.Reset()
		{
			_result = null;
		}

		/// <summary>
		/// Null until Add supplies a table, and null again after Reset.
		/// </summary>
		public DataTable Result
		{
			get { return _result; }
		}
	}
}
