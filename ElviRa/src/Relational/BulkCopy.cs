/*
 * Small immutable descriptors of columns and parameters: a selected expression with its alias and
 * position, a variable capturing an expression, an update or insert target column with its value,
 * and a parameter expression with an output flag. Their constructors are internal, so only code in
 * this assembly, such as DeleteStatement.Select, can create them.
 */
using System.Runtime.CompilerServices;

namespace ElviRa.Relational
{
	public class SelectColumn
	{
		public readonly Expression Expression;
		public readonly string Alias;
        /// <summary>
        /// Position in the owning collection when the column was added; DeleteStatement.Select
        /// passes the count before adding, so the first column gets 0.
        /// </summary>
        public readonly int Index;

		internal SelectColumn(Expression expression, string alias, int index)
		{
			this.Expression = expression;
			this.Alias = alias;
		    this.Index = index;
		}
	}

	public class AssignColumn
	{
		public readonly Variable Capture;
		public readonly Expression Expression;
		internal AssignColumn(Variable capture, Expression expression) 
		{
			this.Capture = capture;
			this.Expression = expression;
		}
	}

	public class UpdateColumn
	{
		public readonly Variable Capture;
		public readonly string ColumnName;
		public readonly Expression Expression;
        internal UpdateColumn(Variable capture, string columnname, Expression expression)
        {
            this.Capture = capture;
            this.ColumnName = columnname;
            this.Expression = expression;
        }
	}

	public class InsertColumn
	{
		public readonly string ColumnName;
		public readonly Expression Expression;
		internal InsertColumn(string columnname, Expression expression) 
		{
			this.ColumnName = columnname;
			this.Expression = expression;
		}
	}

	public class Parameter
	{
		public readonly Expression Expression;
		public readonly bool Output;
		internal Parameter(Expression expression, bool output) 
		{
			Expression = expression;
			Output = output;
		}
	}
}
