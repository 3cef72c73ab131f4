/*
 * Database access contract: explicit transaction begin, commit and rollback, executing a batch,
 * streaming blob contents in and out, and reading server information as a dictionary.
 */
using System.Collections.Generic;
using System.IO;
using ElviRa.Relational;

namespace ElviRa.Data
{
    public interface IDataStore
    {
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
        void Execute(Batch batch);
        void ReadBlob(BlobInfo info, Stream destination);
        void WriteBlob(BlobInfo info, Stream source);
        IDictionary<string, object> GetServerInfo();
    }
}
