using System.Collections.Generic;
using System.Data;
using System.IO;
using ElviRa.Data;
using ElviRa.Data.Sql2k;
using ElviRa.Relational;

namespace ElviRa.Domain.Tests {
	// A data store with no server: each batch is written out as the T-SQL the SQL Server store
	// would send, and every select gets an empty result.
	class SqlCapturingStore : IDataStore {
		public readonly List<string> Scripts = new List<string>();

		public void Execute(Batch batch) {
			Scripts.Add(new PreparedBatch(batch, new PreparedBatchOptions { Qualifier = "dbo" }).ToString());
			foreach(Statement statement in batch.Statements)
				if(statement is SelectStatement && statement is IResultProducer producer)
					producer.Add(new DataTable());
		}

		public void BeginTransaction() {}
		public void CommitTransaction() {}
		public void RollbackTransaction() {}
		public void ReadBlob(BlobInfo info, Stream destination) {}
		public void WriteBlob(BlobInfo info, Stream source) {}
		public IDictionary<string, object> GetServerInfo() { return new Dictionary<string, object>(); }
	}
}
