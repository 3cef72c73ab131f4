using System;
using System.Collections.Generic;
using System.IO;
using ElviRa.Data;
using ElviRa.Data.Sql2k;
using ElviRa.Relational;
using ElviRa.Web.Webhook;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The webhook event table: what SaveEvents writes is what the catch-up reads.</summary>
	public class WebhookEventRegistryTests {
		// Keeps the T-SQL of each batch; no server.
		class ScriptStore : IDataStore {
			public readonly List<string> Scripts = new List<string>();
			public void Execute(Batch batch) { Scripts.Add(new PreparedBatch(batch, new PreparedBatchOptions { Qualifier = "dbo" }).ToString()); }
			public void BeginTransaction() {}
			public void CommitTransaction() {}
			public void RollbackTransaction() {}
			public void ReadBlob(BlobInfo info, Stream destination) {}
			public void WriteBlob(BlobInfo info, Stream source) {}
			public IDictionary<string, object> GetServerInfo() { return new Dictionary<string, object>(); }
		}

		[Fact]
		public void SavedEventKeepsTheUrlTheCatchUpByUrlReads() {
			var store = new ScriptStore();
			new WebhookEventRegistry(store).SaveEvents(new[] {
				new WebhookEvent { SubscriptionGuid = Guid.NewGuid(), Url = "https://hooks.example/a", SequenceId = 7, TimeStamp = new DateTime(2024, 1, 2) }
			});
			Assert.Contains("[RecipientUrl]", store.Scripts[0]);
			Assert.Contains("N'https://hooks.example/a'", store.Scripts[0]);
		}
	}
}
