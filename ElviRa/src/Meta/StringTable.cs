/*
 * Adds to a batch a call to the _SaveHashedString procedure with a stable hash of the text and the
 * text itself, returning a new Int32 variable that receives the output id.
 */
using System;
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
	public static class StringTable
	{
		public static Variable SaveString(this Batch batch, string value, string idVarName)
		{
			Variable id = batch.Variable(idVarName, DbType.Int32);
			ProcedureStatement ssp = new ProcedureStatement("_SaveHashedString");
			ssp.Parameter(HashCode.HashCharsStable(value));
			ssp.Parameter(value);
			ssp.OutputParameter(id);
			batch.Statements.Add(ssp);
			return id;
		}
	}
}
