/*
 * Builds an output clause aimed at Target: Output adds named column expressions to InsertColumns,
 * and Inserted and Deleted make field references against the inserted and deleted pseudo-tables.
 */
using System;

namespace ElviRa.Relational
{
	public class OutputClause
	{
		public readonly InsertColumnCollection InsertColumns;
		public readonly Target Target;

		public Expression Inserted(string columnName)
		{
			return new FieldReferenceExpression("inserted", columnName);
		}

		public Expression Deleted(string columnName)
		{
			return new FieldReferenceExpression("deleted", columnName);
		}

		public OutputClause(Target target)
		{
			this.InsertColumns = new InsertColumnCollection();
			this.Target = target;
		}

		public InsertColumn Output(String columnName, Expression value)
		{
			var clause = new InsertColumn(columnName, value);
			InsertColumns.Add(clause);
			return clause;
		}
	}
}
