/*
 * Models SELECT queries as mutable objects that callers fill through mutators: columns, FROM
 * clauses, WHERE terms, ordering and grouping. The WHERE clause is a single And node that Where
 * appends to, so all conditions are combined with AND. As an IResultProducer the statement
 * receives one result table, which Reset clears before the next run. SimpleSelectStatement adds
 * variable assignment and union chaining, and PagedSelectStatement adds paging fields.
 */
using System;
using System.Data;

namespace ElviRa.Relational
{
	public abstract class SelectStatement : Statement, IStatementWithWhereClause , IResultProducer
	{
		public readonly SelectColumnCollection SelectColumns;
		public readonly FromClauseCollection FromClauses;
		/// <summary>
		/// Readonly reference to an And node created empty in the constructor; conditions are added
		/// to its Terms rather than replacing it.
		/// </summary>
		public readonly LogicPredicate WhereClause;
		public readonly SelectOrderCollection OrderTerms;
		public readonly ExpressionCollection GroupByTerms;
		public bool Distinct;

		private DataTable _result=null;

		// Constructors
		protected SelectStatement() : base(StatementType.Select)
		{
			this.SelectColumns = new SelectColumnCollection();
			this.FromClauses = new FromClauseCollection();
			this.WhereClause = Predicate.And();
			this.OrderTerms = new SelectOrderCollection();
			this.GroupByTerms = new ExpressionCollection();
			this.Distinct = false;
		}
		/// <summary>
		/// Adds a FROM clause whose alias is the table name.
		/// </summary>
		protected SelectStatement(string fromTableName) : this()
		{
			this.From(fromTableName);
		}

		// Mutators
		public SelectColumn Select(Expression expr)
			{return this.Select(expr, null);}
		/// <summary>
		/// The column index is the count before adding, so the first column is 0, the second 1, and
		/// so on.
		/// </summary>
		public SelectColumn Select(Expression expr, string alias)
		{
			SelectColumn ret = new SelectColumn(expr, alias, this.SelectColumns.Count);
			this.SelectColumns.Add(ret);
			return ret;
		}
		public FromClause From(string tablename)
			{return this.From(tablename, tablename);}
		public FromClause From(string tablename, string alias)
			{return this.From(new Table(tablename), alias);}
		public FromClause From(Source source, string alias)
		{
			FromClause fc = new FromClause(this, source, alias);
			this.FromClauses.Add(fc);
			return fc;
		}
		public SelectOrder OrderBy(Expression expression, Sort direction)
		{
			SelectOrder so = new SelectOrder(expression, direction);
			this.OrderTerms.Add(so);
			return so;
		}
		/// <summary>
		/// These use FromClauses[0], so at least one From call must come first.
		/// </summary>
		public FromClause.Field this[string columnName]
			{get{return FromClauses[0][columnName];}}
		public JoinClause Join(Source source, string alias)
			{return FromClauses[0].Join(source, alias);}
		public JoinClause PreJoin(string tablename, string alias)
			{return FromClauses[0].PreJoin(tablename, alias);}
		/// <summary>
		/// Null predicates are ignored.
		/// </summary>
		public void Where(Predicate pred)
		{
			if (pred != null)
				WhereClause.Terms.Add(pred);
		}
		public void WhereIsNull(Expression expr)
			{Where(Predicate.IsNull(expr));}
		public void WhereEqual(Expression expr1, Expression expr2)
			{Where(Predicate.Equal(expr1, expr2));}
		public void WhereNotEqual(Expression expr1, Expression expr2)
			{Where(Predicate.NotEqual(expr1, expr2));}
		public void GroupBy(Expression expr) {GroupByTerms.Add(expr);}

		#region IResultProducer Members
		public DataTable Result {get {return _result;}}
		int IResultProducer.ExpectedCount {get {return 1;}}
		/// <summary>
		/// Accepts exactly one table; a second Add throws until Reset clears the result.
		/// </summary>
		void IResultProducer.Add(DataTable result)
		{
			if (_result == null)
				_result = result;
			else
				throw new InvalidOperationException("Select statement already has a result set");
		}
		void IResultProducer.Reset()
		{
			_result = null;
		}
		#endregion
		public SourceType SourceType {get {return SourceType.SelectStatement;}}
	}

	public class SimpleSelectStatement : SelectStatement, Source , IResultProducer
	{
		public bool TopOne;

		public readonly AssignColumnCollection AssignColumns=new AssignColumnCollection();
		public SimpleSelectStatement Union;

		public SimpleSelectStatement()
		{}
		public SimpleSelectStatement(string fromTableName) : base(fromTableName)
		{}

		public AssignColumn Assign(Variable capture, Expression expr)
		{
			var a = new AssignColumn(capture, expr);
			AssignColumns.Add(a);
			return a;
		}

		/// <summary>
		/// Example: no select columns and two assign columns gives 0 expected results; any select
		/// column gives 1.
		/// </summary>
		int IResultProducer.ExpectedCount
		{
			get
			{
				// If we have no select columns, and at least one assign column,
				// then we produce unselectable null output.
				return SelectColumns.Count == 0 && AssignColumns.Count != 0 ? 0 : 1;
			}
		}
	}

	public static class SimpleSelectStatementExtensions
	{
		/// <summary>
		/// Walks the Union chain recursively and attaches b at its end. Because it is an extension
		/// method, a null a is allowed and returns b, which ends the recursion.
		/// </summary>
		public static SimpleSelectStatement AppendUnion(this SimpleSelectStatement a, SimpleSelectStatement b)
		{
			if (a == null)
				return b;
			a.Union = a.Union.AppendUnion(b);
			return a;
		}
	}

	public class PagedSelectStatement : SelectStatement
	{
		public int PageStart;
		/// <summary>
		/// PageSize defaults to int.MaxValue and PageStart to 0.
		/// </summary>
		public int PageSize = int.MaxValue;
		public Variable Total;
	}
}
