/*
 * Describes a stored procedure call: a name, an ordered parameter list, optional result tables,
 * and two flags that start true and can be cleared fluently.
 */
using System.Data;

namespace ElviRa.Relational
{
	public class ProcedureStatement : Statement , IResultProducer
	{
		public readonly string Name;
		public readonly ParameterCollection Parameters;
		public readonly ResultCollection Results;

		public bool ModifiesState {get; private set;}
		public bool ErrorChecking {get; private set;}

		/// <summary>
		/// Results is created only when expectedresultcount is positive. Otherwise it stays null
		/// and ExpectedCount reports 0.
		/// </summary>
		public ProcedureStatement(string name, int expectedresultcount) : base(StatementType.Procedure)
		{
			Name=name;
			Parameters=new ParameterCollection();
			if (expectedresultcount>0) Results=new ResultCollection(expectedresultcount);
			ModifiesState = true;
			ErrorChecking = true;
		}
		public ProcedureStatement(string name) : this(name, 0) {}

		// Mutators
		public void Parameter(Expression expression) {Parameters.Add(new Parameter(expression, false));}
		public void OutputParameter(Variable variable) {Parameters.Add(new Parameter(variable, true));}
#region IResultProducer Members
		/// <summary>
		/// The expected result count is the capacity given to ResultCollection at construction.
		/// </summary>
		int IResultProducer.ExpectedCount {get {return this.Results == null ? 0 : this.Results.Capacity;}}
		void IResultProducer.Add(DataTable result) {this.Results.Add(result);}
		void IResultProducer.Reset() {this.Results.Clear();}
#endregion

		/// <summary>
		/// Returns this so the call can be chained after the constructor.
		/// </summary>
		public ProcedureStatement DoesNotModifyState()
		{
			ModifiesState = false;
			return this;
		}
		public ProcedureStatement NoErrorChecking()
		{
			ErrorChecking = false;
			return this;
		}
	}
}
