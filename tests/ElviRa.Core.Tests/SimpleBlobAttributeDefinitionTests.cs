/*
 * Checks that saving a Blob attribute declared on a base type works through the subtype. Image has
 * Attachment as its base and Content is declared on Attachment only, yet Image.Content is set and
 * saved. The batch runs against BlobStore, which needs no server and records each blob write so
 * the test can inspect what was written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using Xunit;

namespace ElviRa.Core.Tests {
	public class SimpleBlobAttributeDefinitionTests {
		// A store with no server: output parameters come back as 1, every select gets an empty
		// result, and the blob writes are kept.
		class BlobStore : IDataStore {
			/// <summary>
			/// Each BlobInfo passed to WriteBlob, in call order.
			/// </summary>
			public readonly List<BlobInfo> Written = new List<BlobInfo>();

			public void Execute(Batch batch) {
				// Every output variable gets a value: a one-byte array for Binary variables, the
				// integer 1 for all others.
				foreach(Variable variable in batch.Variables)
					if(variable.Output)
						variable.Value = variable.DbType == DbType.Binary ? (object)new byte[] { 1 } : 1;
				foreach(Statement statement in batch.Statements)
					if(statement is SelectStatement && statement is IResultProducer producer)
						producer.Add(new DataTable());
			}

			/// <summary>
			/// Records the target but does not read the stream.
			/// </summary>
			public void WriteBlob(BlobInfo info, Stream source) { Written.Add(info); }
			public void BeginTransaction() {}
			public void CommitTransaction() {}
			public void RollbackTransaction() {}
			public void ReadBlob(BlobInfo info, Stream destination) {}
			public IDictionary<string, object> GetServerInfo() { return new Dictionary<string, object>(); }
		}

		// Image inherits Content from Attachment, so its definition is built from Attachment's.
		[Fact]
		public void SubtypeSavesABlobThroughTheInheritedDefinition() {
			IMetaModel meta = new MetaModel(TimeZoneInfo.Utc);
			((MetaModel)meta).LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Attachment</Name></AssetType>
  <AssetType><Name>Image</Name><Base>Attachment</Base></AssetType>
  <AttributeDefinition><Asset>Attachment</Asset><Name>Content</Name><AttributeType>Blob</AttributeType></AttributeDefinition>
</MetaDataSet>")));
			IBatch batch = meta.GetBatch();
			batch.Update(meta.GetAssetType("Image"), Oid.FromToken("Image:1005", meta))
				.SetValue(meta.GetAttributeDefinition("Image.Content"), new StreamBlob(new MemoryStream(new byte[] { 1, 2, 3 }), 3));
			var store = new BlobStore();

			batch.Execute(store);

			// Exactly one blob write for the one Blob value set.
			BlobInfo written = Assert.Single(store.Written);
			// The write goes to the table named "Blob", not to one named after Image or
			// Attachment.
			Assert.Equal("Blob", written.TableName);
			Assert.Equal(3, written.Size);
		}
	}
}
