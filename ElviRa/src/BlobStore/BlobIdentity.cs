/*
 * Stores binary content in a relational table and finds it again by its SHA-1 digest. Save runs a
 * first batch, built by the store model, that returns an integer ID and a blob handle in output
 * parameters. It then streams the content into that row while hashing it, and runs a second batch
 * that records the digest and content type against the ID. Retrieve selects the row whose hash
 * column equals the given bytes and joins the String table for the content type. It wraps the
 * handle, ID and stored length in a DataStoreBlob bound to the same data store.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Threadsafe;

namespace ElviRa.BlobStore
{
	/// <summary>
	/// ID is the row key that Save gets from the first batch; Hash is the SHA-1 digest of the bytes
	/// read from the input stream.
	/// </summary>
	public class BlobIdentity
	{
		public int ID;
		public byte[] Hash;
	}

	public class RelationalBlobStore : IBlobStore
	{
		readonly ILocatorFor<IDataStore> _dataStoreLocator;
		readonly BlobStoreModel _storeModel;

		public RelationalBlobStore(ILocatorFor<IDataStore> dataStoreLocator)
		{
			_dataStoreLocator = dataStoreLocator;
			_storeModel = new BlobStoreModel();
		}

		/// <summary>
		/// size is passed to WriteBlob as the byte count; when it is zero or less, nothing is
		/// written to the blob column, but the second batch still runs.
		/// </summary>
		public BlobIdentity Save(Stream stream, int size, String contentType)
		{
			Batch batch = new Batch();
			AliasGenerator gen = AliasGenerator.Create();

			// gen is kept and reused when the second batch is built below.
			Variable id = batch.OutputParameter(gen.Alias("id"), System.Data.DbType.Int32);
			Variable ptr = batch.OutputParameter(gen.Alias("ptr"), System.Data.DbType.Binary);

			batch.Statements.Add(_storeModel.StringToKey(batch, gen, id, String.Empty));
			batch.Statements.Add(_storeModel.GetBlobHandleStatement(id, ptr));

			// The same resolved data store serves both batches and the blob write.
			IDataStore dataStore = _dataStoreLocator.Resolve();
			dataStore.Execute(batch);

			// WriteBlob reads through the CryptoStream, so every byte it consumes also passes
			// through SHA-1; sha1.Hash is read only after the using block has closed that stream.
			BlobIdentity key = CryptoHash.SHA1.Using(sha1 =>
			{
				using (CryptoStream cryptoStream = new CryptoStream(stream, sha1, CryptoStreamMode.Read))
				{
					BlobInfo info = new BlobInfo(_storeModel.Table, StringStoreModel.ValueColumn, (int)id.Value, ptr.Value, size);
					if (size > 0)
					{
						dataStore.WriteBlob(info, cryptoStream);
					}
				}

				return new BlobIdentity { ID = (int)id.Value, Hash = sha1.Hash };
			});

			batch = new Batch();
			// This records the digest and content type against the ID, which is what lets Retrieve
			// find the row by hash.
			batch.Statements.Add(_storeModel.StringToKey(batch, gen, key.ID, key.Hash, contentType));

			dataStore.Execute(batch);
			return key;
		}

		/// <summary>
		/// The key is the digest as hex text, decoded to bytes before the lookup.
		/// </summary>
		public Data.Blob Retrieve(String key)
		{
			return Retrieve(Hex.Decode(key));
		}

		public Data.Blob Retrieve(byte[] key)
		{
			Batch query = new Batch();
			Variable ptrVar = query.OutputParameter("ptr", System.Data.DbType.Binary);
			Variable sizeVar = query.OutputParameter("size", System.Data.DbType.Int32);
			Variable idVar = query.OutputParameter("id", System.Data.DbType.Int32);
			Variable contentTypeVar = query.OutputParameter("contentType", System.Data.DbType.String);

			var fetch = new SimpleSelectStatement();
			var fetchFrom = fetch.From(_storeModel.Table);
			fetchFrom.OnFieldEqual(BlobStoreModel.HashColumn, key);
			var stringJoin = fetchFrom.Join("String");
			stringJoin.OnFieldEqual("ID", fetchFrom["ContentType"]);
			var blobColumn = fetchFrom[StringStoreModel.ValueColumn];

			fetch.Assign(ptrVar, Expression.BlobHandle(blobColumn));
			fetch.Assign(sizeVar, Expression.DataLength(blobColumn));
			fetch.Assign(idVar, fetchFrom["ID"]);
			fetch.Assign(contentTypeVar, stringJoin["Value"]);
			query.Statements.Add(fetch);
			// When RowCount is 0, meaning no row has this hash, the batch throws
			// Violation'Blob'NotFound after the select.
			query.Statements.Add(new IfStatement(Expression.RowCount().EqualTo(0), new ThrowStatement("Violation'Blob'NotFound")));

			var dataStore = _dataStoreLocator.Resolve();
			dataStore.Execute(query);

			// The size comes from DataLength of the stored column, not from the size given to
			// Save.
			DataStoreBlob blob = new DataStoreBlob(dataStore, new BlobInfo(_storeModel.Table, StringStoreModel.ValueColumn, (int)idVar.Value, ptrVar.Value, (int)sizeVar.Value))
			{
				ContentType = contentTypeVar.Value.ToString()
			};
			return blob;
		}
	}
}
