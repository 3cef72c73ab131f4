using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream
{
    public class MetaStreamService
    {
        // Bucket is an EventStore term, meaning a qualifier on the name of a stream.  
        // Can be a context ID, a branch, etc.
        public const string BucketId = "Meta";

        /// <summary>The name of this stream.  A cluster of streams originating from the same origin.</summary>
        /// <remarks>Example: if we generate two streams out of MetaStream - one per member - then they should both have
        /// SourceStreamId of "MetaStream"</remarks>
        public const string StreamName = "MetaStream";

        /// <summary>
        /// Represents a unique encapsulated stream.  The primary key to find a stream.
        /// </summary>
        public const string StreamId = "1EE3982777943C1BD64B154C4B5008DC0C3815A0";

        /// <summary>
        /// Namespace for MetaStream commit GUIDs, which are derived from the asset token.
        /// The namespace will be what we use to ensure the resultant GUIDs are unique to our scenario.
        /// </summary>
        private static readonly StableGuid MetaStreamNamespace = new StableGuid(new Guid("de7f7fda-8de7-4289-9f92-ee15739068d7"), 5);

        private readonly IDataStore _dataStore;

        public MetaStreamService(IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        public int GetCurrentRevision()
        {
            return (_currentMark ?? GetMaxMark()).StreamRevision;
        }

        public void SaveEvent(MetaEvent ev)
        {
            // The commit GUID comes from the asset token, which carries the audit ID as its moment, so
            // each change gets its own GUID and only a replay of the same change repeats it.
            var commitId = MetaStreamNamespace.Create(ev.Body.Asset);
            ev.Headers.GUID = commitId;
            ev.Headers.SourceStream = StreamName;

            var payload = PackEvents(ev);

            // Uses the cached mark when there is one, so only the first save, or the first after a
            // failure, queries the table.
            var mark = (_currentMark ?? GetMaxMark()).Next();

            try
            {
                SaveCommit(commitId, payload, mark.StreamRevision, mark.CommitSequence);

                // The cached mark moves forward only after the insert succeeds, so a failed insert
                // does not skip a revision.
                _currentMark = mark;

                // Subscribers run after the commit is stored, so an error they throw does not undo
                // the save.
                OnMetaEventCommitted(ev);
            }
            catch (UniquenessException)
            {
                // Another writer may have taken this revision, so the cache is cleared and the
                // next save reads the current maximum again.
                _currentMark = null;
                throw;
            }
        }

        private void SaveCommit(Guid commitId, byte[] payload,
                                int streamRevision, int commitSequence)
        {
            var insert = new InsertStatement("Commits");
            insert.Insert("BucketId", Expression.Ansi(MetaStreamService.BucketId));
            insert.Insert("StreamId", Expression.Ansi(MetaStreamService.StreamId));
            insert.Insert("StreamIdOriginal", MetaStreamService.StreamName);
            insert.Insert("StreamRevision", streamRevision);
            insert.Insert("Items", Expression.One());
            insert.Insert("CommitId", commitId);
            insert.Insert("CommitSequence", commitSequence);
            insert.Insert("CommitStamp", Expression.DateTime2(DateTime.UtcNow));
            insert.Insert("Dispatched", Expression.One());
            insert.Insert("Payload", payload);

            _dataStore.Execute(new Batch { Statements = { insert } });
        }

        public IEnumerable<MetaEvent> GetEventsAfter(int revision, int count)
        {
            var query = new PagedSelectStatement
            {
                PageSize = count
            };

            var from = query.From("Commits");
            var revisionColumn = query.Select(from["StreamRevision"]);
            var payloadColumn = query.Select(from["Payload"]);
            from.OnFieldEqual("BucketId", Expression.Ansi(BucketId));
            from.OnFieldEqual("StreamId", Expression.Ansi(StreamId));
            // Rows are filtered on their last revision; events inside a row are filtered again
            // below because one payload may hold several events.
            query.Where(from["StreamRevision"].IsGreaterThan(revision));
            query.OrderBy(from["StreamRevision"], Sort.Ascending);

            _dataStore.Execute(new Batch { Statements = { query } });

            var ixStreamRevision = revisionColumn.Index;
            var ixPayload = payloadColumn.Index;

            // The PageSize limits rows, not events, so a multi-event row can return more than
            // count events.
            return query.Result.Rows.Cast<DataRow>().SelectMany(row =>
                                UnpackEvents((int) row[ixStreamRevision], (byte[]) row[ixPayload])
                                       ).Where(@event => @event.StreamRevision > revision);
            
        }

        public class Mark
        {
            public Mark(int streamRevision, int commitSequence)
            {
                StreamRevision = streamRevision;
                CommitSequence = commitSequence;
            }

            public int StreamRevision { get; private set; }
            public int CommitSequence { get; private set; }

            public Mark Next()
            {
                return new Mark(StreamRevision + 1, CommitSequence + 1);
            }
        }

        private Mark _currentMark;

        private Mark GetMaxMark()
        {
            var batch = new Batch();
            var streamRevisionVar = batch.OutputParameter("StreamRevision", DbType.Int32);
            var commitSequenceVar = batch.OutputParameter("CommitSequence", DbType.Int32);

            var query = new SimpleSelectStatement { TopOne = true };
            var from = query.From("Commits");
            query.OrderBy(from["StreamRevision"], Sort.Descending);
            from.OnFieldEqual("BucketId", Expression.Ansi(BucketId));
            from.OnFieldEqual("StreamId", Expression.Ansi(StreamId));
            query.Assign(streamRevisionVar, from["StreamRevision"]);
            query.Assign(commitSequenceVar, from["CommitSequence"]);
            batch.Statements.Add(query);

            _dataStore.Execute(batch);

            // An empty stream has no rows, and the output parameters come back as DBNull, so
            // numbering starts again from zero.
            if (streamRevisionVar.Value == DBNull.Value || commitSequenceVar.Value == DBNull.Value)
                return new Mark(0, 0);

            return new Mark((int) streamRevisionVar.Value, (int)commitSequenceVar.Value);
        }

        private static byte[] PackEvents(params MetaEvent[] events)
        {
            return events.ToJsonBytes();
        }

        private static IEnumerable<MetaEvent> UnpackEvents(int streamRevision, byte[] payload)
        {
            var events = payload.FromJson<MetaEvent[]>();
            // A commit row stores its last revision, so the events run back from it. Example: 3
            // events at revision 10 get revisions 8, 9 and 10.
            var startRevision = streamRevision - (events.Length - 1);
            return events.Do((@event, index) => @event.StreamRevision = startRevision + index);
        }


        #region MetaEventCommitted Event

        public event EventHandler<MetaEventCommittedEventArgs> MetaEventCommitted;

        public class MetaEventCommittedEventArgs : EventArgs
        {
            public MetaEventCommittedEventArgs(MetaEvent metaEvent)
            {
                MetaEvent = metaEvent;
            }

            public MetaEvent MetaEvent { get; private set; }
        }

        private void OnMetaEventCommitted(MetaEvent metaEvent)
        {
            var exceptions = new List<Exception>();

            // Every handler runs even when one fails; their failures are gathered and thrown
            // together afterwards.
            MetaEventCommitted.SafelyInvoke(null, new MetaEventCommittedEventArgs(metaEvent), exceptions);

            if (exceptions.Any())
                throw new MultipleException(exceptions);
        }

        #endregion
    }
}
