using System.Reflection;
using System.Resources;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public static class InstallSqlExtensions
	{
		public static void AddSqlBatches(this InstallSequence seq, object cnobj, string sql)
		{
			// Split the SQL string into batches (db engine execution units; separated by "GO" statements.)
			// (Note, the lambda expression means to execute this logic for each batch of SQL.)
			Database.ForEachBatch(sql, (batch, linenumber) => seq.Add(new InstallSql(batch, cnobj, null)));
		}

		public static void AddSqlResource(this InstallSequence seq, object cnobj, string resourceName)
		{
			// The resource is read from the assembly of the concrete sequence type, not from this
			// assembly.
			var a = seq.GetType().Assembly;
			var sql = ResourceLoader.LoadString(resourceName, a);
			seq.AddSqlBatches(cnobj, sql);
		}
	}
}
