/*
 * Collects the parts of a SQL batch: variables and parameters go into Variables, and statements
 * such as comments and initializing assignments go into Statements, in call order. Every public
 * variable method ends in the private overload, which builds the Variable and registers it.
 * Parameters differ only by their value and output flag: input has a value and no output, output
 * has no value, and in-out has both.
 */
using System.Data;

namespace ElviRa.Relational
{
	public class Batch
	{
		#region Variables

        public Variable InputParameter(string name, DbType type, object value) 
		{
			return Variable(name, type, value, false);
		}

		public Variable OutputParameter(string name, DbType type) 
		{
			return Variable(name, type, null, true);
		}

		public Variable Variable(string name, DbType type) 
		{
			return Variable(name, type, null, false);
		}

        public Variable Variable(string name, DbType type, Expression initialize) 
		{
			// The variable itself gets no value here; its initial value comes from a select-assign
			// statement added to Statements, so it runs after any statements already in the batch.
			Variable localVariable = Variable(name, type, null, false);
			SimpleSelectStatement assignment = new SimpleSelectStatement();
			assignment.Assign(localVariable, initialize);
			Statements.Add(assignment);
			return localVariable;
		}

        public Variable InOutParameter(string name, DbType type, object value) 
		{
			return Variable(name, type, value, true);
		}

        private Variable Variable(string name, DbType type, object value, bool output) 
		{
			Variable variable = new Variable(name, type, value, output);
			Variables.Add(variable);
			return variable;
		}

		#endregion

		#region Comments

		/// <summary>
		/// Comments are stored as statements, so they keep their place among the other statements.
		/// </summary>
		public void Comment(string comment) 
		{
			Statements.Add(new CommentStatement(comment));
		}

		#endregion

		public readonly VariableCollection Variables = new VariableCollection();
        public readonly StatementCollection Statements = new StatementCollection();
        public readonly TempTableCollection TempTables = new TempTableCollection();
	}
}
