/*
 * Disposable unit of work collecting operations with arguments on oids, and assets.
 */
using System;
using System.Collections;

namespace ElviRa.Model
{
    public interface IUnitOfWork : IDisposable
    {
        void Add(IOperation operation, IDictionary args, Oid oid);
        void Add(Asset asset);
    }
}
