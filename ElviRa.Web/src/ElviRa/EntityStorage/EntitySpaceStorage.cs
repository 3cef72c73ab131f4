/*
 * Keeps one lazily loaded entity space per integer id and saves its changes in the background to a
 * single text column of a database table. The indexer finds or creates a cached SpaceInfo, which
 * loads its space on first use and watches its HasChanged event. A change to a new revision puts
 * the SpaceInfo on a de-duplicating queue. A background thread takes it off the queue and calls
 * Flush, which encodes the space and updates the row. Dispose queues every loaded space for a last
 * flush, then closes the queue and waits for the thread to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.EntityStorage
{
    public class RelationalEntitySpaceStore : IEntitySpaceStore, IDisposable
    {
        private readonly string _table;
        private readonly string _idColumn;
        private readonly string _dataColumn;
        private readonly IImplementationMap _implementationMap;
        private readonly IExceptionLogger _logger;
        private readonly ElviRa.EntityStorage.Conversion.ITypeConverter _typeConverter;
        private readonly bool _readOnly;

        /// <summary>
        /// Maps each id to its SpaceInfo under _rwlock; entries are only added, never removed, so
        /// each id keeps one SpaceInfo for the store's lifetime.
        /// </summary>
        private readonly IDictionary<int, SpaceInfo> _cache;
        private readonly ReaderWriterLockSlim _rwlock;

        /// <summary>
        /// SpaceInfo instances waiting to be saved; one that is already waiting is not added again,
        /// so several changes made before the thread reaches it cost one save.
        /// </summary>
        private readonly SignallingUniqueQueue<SpaceInfo> _flushQueue;
        private readonly Thread _flushingThread;

        private readonly IDataStore _dataStore;

        /// <summary>
        /// Uses the store given to the first constructor; when none was given, it resolves one from
        /// the service locator on every access.
        /// </summary>
        private IDataStore DataStore
        {
            get { return _dataStore ?? ElviRa.ServiceLocator.Locator.Resolve<IDataStore>(); }
        }

        /// <summary>
        /// Supplies a type converter and an implementation map built from the executing assembly,
        /// then sets the data store once the chained constructor has run.
        /// </summary>
        public RelationalEntitySpaceStore(
            string table,
            string idColumn,
            string dataColumn,
            IDataStore dataStore) : this(
            table,
            idColumn,
            dataColumn,
            new ElviRa.EntityStorage.Conversion.TypeConverter(Assembly.GetExecutingAssembly()),
            new ImplementationMap(Assembly.GetExecutingAssembly()),
            new ThrowingExceptionLogger())
        {
            _dataStore = dataStore;
        }

        /// <summary>
        /// With readOnly set, spaces still load and track changes, but flushes skip the database
        /// write.
        /// </summary>
        public RelationalEntitySpaceStore(
            string table,
            string idColumn,
            string dataColumn,
            ElviRa.EntityStorage.Conversion.ITypeConverter typeConverter,
            IImplementationMap implMap,
            IExceptionLogger logger,
            bool readOnly = false)
        {
            _table = table;
            _idColumn = idColumn;
            _dataColumn = dataColumn;

            _cache = new Dictionary<int, SpaceInfo>();
            _implementationMap = implMap;
            _logger = logger;
            _typeConverter = typeConverter;
            _readOnly = readOnly;

            _rwlock = new ReaderWriterLockSlim();

            _flushQueue = new SignallingUniqueQueue<SpaceInfo>();
            // A background thread, so it does not keep the process alive; it loops until the queue
            // is closed.
            _flushingThread = new Thread(FlushingThread)
            {
                IsBackground = true,
                Name = "RelationalEntitySpaceStore Flushing Thread",
            };
            _flushingThread.Start();
        }

        public IEntitySpace this[int id]
        {
            get
            {
                var info = GetSpaceInfo(id);
                return info.GetEntitySpace();
            }
        }

        public void Dispose()
        {
            // Each loaded SpaceInfo detaches its handler and queues itself, so unsaved changes get
            // one more flush.
            foreach (var entry in _cache.Values)
                entry.Dispose();
            // Closing does not drop queued items: Dequeue prefers the items signal over the closed
            // signal, so the thread saves everything already queued before it sees
            // QueueClosedException and lets Join return.
            _flushQueue.Close();
            _flushingThread.Join();
        }

        private SpaceInfo GetSpaceInfo(int id)
        {
            SpaceInfo info;
            // Fast path: a cached entry is returned under the shared read lock, so lookups of
            // known ids do not block each other.
            _rwlock.EnterReadLock();
            try
            {
                if (_cache.TryGetValue(id, out info))
                    return info;
            }
            finally
            {
                _rwlock.ExitReadLock();
            }

            _rwlock.EnterWriteLock();
            try
            {
                // Checked again because another thread may add the id between leaving the read
                // lock and taking the write lock, and Add would throw on a duplicate key.
                if (!_cache.TryGetValue(id, out info))
                {
                    info = new SpaceInfo(id, this);
                    _cache.Add(id, info);
                }
                return info;
            }
            finally
            {
                _rwlock.ExitWriteLock();
            }
        }

        private IEntitySpace LoadEntitySpace(int id)
        {
            var entities = FetchUserData(id);
            return DecodeEntitySpace(entities);
        }

        private string FetchUserData(int id)
        {
            var batch = new Batch();
            var select = new SimpleSelectStatement();
            var f = select.From(_table);
            var selectData = select.Select(f[_dataColumn], "userdata");
            select.WhereEqual(f[_idColumn], id);
            batch.Statements.Add(select);

            DataStore.Execute(batch);

            // The stored text is returned only when exactly one row matches and its data column is
            // not NULL; no row, several rows or NULL all give string.Empty.
            if (select.Result.Rows.Count == 1 && !select.Result.Rows[0].IsNull(selectData.Index))
                return (string)select.Result.Rows[0][selectData.Index];
            return string.Empty;
        }

        private IEntitySpace DecodeEntitySpace(string entities)
        {
            var space = new EntitySpace(_implementationMap);
            var processor = new SafeParseProcessor(_implementationMap, space,_typeConverter);
            Eson.Parser.Parse(entities, processor);
            processor.Close();
            return space;
        }

        /// <summary>
        /// Returns true whenever encoding succeeds, written or not, so in read-only mode Flush
        /// still marks the revision as saved. Returns false only when encoding failed, which leaves
        /// the revision unsaved so that a later enqueue retries it.
        /// </summary>
        private bool SaveEntitySpace(int id, IEntitySpace space)
        {
            var entities = EncodeEntitySpace(space);
            if (entities != null)
            {
                if (!_readOnly)
                {
                    SaveUserData(id, entities);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialization failures are logged and turned into null; other exceptions reach the
        /// flushing thread, which logs them.
        /// </summary>
        private string EncodeEntitySpace(IEntitySpace space)
        {
            using (var buffer = new StringWriter())
            {
                IEntityWriter writer = new Eson.Writer(buffer);
                var serializer = new SerializeProcessor(_implementationMap, _typeConverter);
                try
                {
                    serializer.Serialize(space, writer);
                }
                catch (SerializationFailureException ex)
                {
                    Log(ex);
                    return null;
                }
                return buffer.ToString();
            }
        }

        /// <summary>
        /// An UPDATE keyed by id, so it writes only to a row that already exists for that id.
        /// </summary>
        private void SaveUserData(int id, string entities)
        {
            var batch = new Batch();
            var update = new UpdateStatement(_table);
            update.Update(_dataColumn, Expression.Literal(entities, DbType.String));
            update.WhereFieldEqual(_idColumn, id);
            batch.Statements.Add(update);

            DataStore.Execute(batch);
        }

        private void Enqueue(SpaceInfo info)
        {
            _flushQueue.Enqueue(info);
        }

        private void Log(Exception ex)
        {
            _logger.Log(ex);
        }

        /// <summary>
        /// Each dequeued SpaceInfo is flushed inside a tracing activity. Any exception other than
        /// the close signal is logged and the loop goes on, so one failed save does not stop later
        /// ones.
        /// </summary>
        private void FlushingThread()
        {
            while (true)
            {
                try
                {
                    var info = _flushQueue.Dequeue();
                    using (Utility.Diagnostics.Tracing.StartRootBackgroundActivity("RelationalEntitySpaceStore.FlushingThread"))
                        info.Flush();
                }
                catch (QueueClosedException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Log(ex);
                }
            }
        }

        /// <summary>
        /// Per-id state: the loaded space and the last revision known to be persisted. A space
        /// counts as dirty when its current Revision differs from _lastRevision.
        /// </summary>
        private class SpaceInfo : IDisposable
        {
            private readonly int _id;
            private readonly RelationalEntitySpaceStore _store;
            private IEntitySpace _space;
            /// <summary>
            /// Set when the space is loaded and after each successful save on the flushing thread;
            /// read by the change handler on whatever thread raised HasChanged.
            /// </summary>
            private int _lastRevision;

            public SpaceInfo(int id, RelationalEntitySpaceStore store)
            {
                _id = id;
                _store = store;
            }

            /// <summary>
            /// Double-checked locking on this instance makes concurrent first readers load the
            /// space once. The starting revision is recorded so that a freshly loaded space does
            /// not count as changed.
            /// </summary>
            public IEntitySpace GetEntitySpace()
            {
                if (_space == null)
                {
                    lock (this)
                    {
                        if (_space == null)
                        {
                            _space = _store.LoadEntitySpace(_id);
                            _space.HasChanged += EntitySpaceHasChanged;
                            _lastRevision = _space.Revision;
                        }
                    }
                }
                return _space;
            }

            /// <summary>
            /// Events that leave Revision at the saved value do nothing. Exceptions are logged
            /// instead of being thrown back into the code that changed the space.
            /// </summary>
            private void EntitySpaceHasChanged(object sender, EventArgs e)
            {
                try
                {
                    if (_space.Revision == _lastRevision)
                        return;

                    _store.Enqueue(this);
                }
                catch (Exception ex)
                {
                    _store.Log(ex);
                }
            }

            public void Dispose()
            {
                if (_space != null)
                {
                    _space.HasChanged -= EntitySpaceHasChanged;
                    _store.Enqueue(this);
                }
            }

            /// <summary>
            /// Example: the saved revision is 5 and the space is at 7. Flush reads 7 before
            /// encoding. If the space moves to 8 during the save, _lastRevision still becomes 7,
            /// and the change to 8 has queued this SpaceInfo again, so 8 is saved on the next pass.
            /// </summary>
            public void Flush()
            {
                if (_space == null)
                    return;

                if (_lastRevision == _space.Revision)
                    return;

                EnrichContext();

                var revision = _space.Revision;
                if (_store.SaveEntitySpace(_id, _space))
                    _lastRevision = revision;
            }

            private void EnrichContext()
            {
                EventTracing.TelemetryTransactionTrace.AddContext("v1.id", _id);
                EventTracing.TelemetryTransactionTrace.AddContext("v1.lastrevision", _lastRevision);
                EventTracing.TelemetryTransactionTrace.AddContext("v1.revision", _space.Revision);
            }

            public override string ToString()
            {
                return base.ToString() + "(" + _id + ")";
            }
        }
    }

    /// <summary>
    /// A FIFO queue that ignores an item already waiting in it and lets a consumer block until an
    /// item arrives or the queue is closed. Two manual-reset events carry the signals: index 0
    /// means items are available and index 1 means closed.
    /// </summary>
    class SignallingUniqueQueue<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        /// <summary>
        /// The order matters: WaitAny reports the lowest signalled index, so while items remain,
        /// Dequeue keeps returning them even after Close.
        /// </summary>
        private readonly EventWaitHandle[] _events = new EventWaitHandle[]
        {
            new ManualResetEvent(false),
            new ManualResetEvent(false),
        };

        private EventWaitHandle ItemsAvailable { get { return _events[0]; } }
        private EventWaitHandle Closed { get { return _events[1]; } }

        public void Enqueue(T value)
        {
            lock (this)
            {
                // Contains scans the queue with default equality; SpaceInfo overrides only
                // ToString, so duplicates are detected by reference.
                if (!_queue.Contains(value))
                    _queue.Enqueue(value);

                // Set inside the lock, and Dequeue resets it only inside the lock once the queue
                // is empty, so no wakeup is lost between the two.
                ItemsAvailable.Set();
            }
        }

        public T Dequeue()
        {
            // Blocks with no timeout. Any result other than 0 means only the closed event was set,
            // so the queue was empty and closed.
            if (EventWaitHandle.WaitAny(_events) != 0)
                throw new QueueClosedException();

            lock (this)
            {
                var value = _queue.Dequeue();

                if (_queue.Count == 0)
                    ItemsAvailable.Reset();
                
                return value;
            }
        }

        public void Close()
        {
            Closed.Set();
        }
    }

    internal class QueueClosedException : Exception
    {
    }
}
