/*
 * Connects a loadable profile store to a relational database. It loads the values under a root,
 * then optionally records each later change and writes the recorded changes back. The non-flushing
 * variant only loads. The flushing variants push changes onto one lock-free stack per repository,
 * shared by every store it tracks. A flush atomically takes the whole stack, keeps only the newest
 * change for each root and path, and saves the rest in chunks of 1000, followed by an optional
 * deletion. The auto variant schedules a flush 11 seconds after the first change since the last
 * flush, and the manual variant lets callers flush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElviRa.Data;
using ElviRa.EventTracing;
using ElviRa.Utility;
using ElviRa.Utility.Diagnostics;
using ElviRa.Utility.Extensions;

namespace ElviRa.Profile.Relational {
    public abstract class RelationalProfileRepository {
        protected readonly ILocatorFor<IDataStore> _dataStoreLocator;

        public RelationalProfileRepository(ILocatorFor<IDataStore> dataStoreLocator) {
            _dataStoreLocator = dataStoreLocator;
        }

        public void LoadAndTrack(LoadableProfileStore profile, string root) {
            // Tracking is attached only after loading, so any change events raised by the load
            // itself are not recorded.
            Load(profile, root);
            Track(profile, root);
        }

        private void Load(LoadableProfileStore profile, string root) {
            profile.Load(new RelationalProfileLoader(_dataStoreLocator.Resolve(), root));
        }

        protected abstract void Track(LoadableProfileStore profile, string root);
        public abstract void Delete(string fullPath);
    }

    public sealed class NonFlushingRelationalProfileRepository : RelationalProfileRepository {
        public NonFlushingRelationalProfileRepository(ILocatorFor<IDataStore> dataStoreLocator) : base(dataStoreLocator) { }

        protected override void Track(LoadableProfileStore profile, string root) { }

        public override void Delete(string fullPath) { }
    }

    public abstract class FlushingRelationalProfileRepository : RelationalProfileRepository {
        private ChangeNode _changes;

        protected FlushingRelationalProfileRepository(ILocatorFor<IDataStore> dataStoreLocator) : base(dataStoreLocator) { }

        protected sealed override void Track(LoadableProfileStore profile, string root) {
            // The root string is captured with each change, because one repository may track
            // several stores under different roots.
            profile.ValueChanged += (sender, e) => TrackChange(root, e.Path, e.Value);
        }

        private void TrackChange(string root, ProfilePath path, string value) {
            var newNode = new ChangeNode(root, path, value);
            ChangeNode observedNode;
            // Lock-free push: the new node is linked to the observed head and published only if
            // the head is still that node. Otherwise the loop retries against the new head.
            do {
                observedNode = _changes;
                newNode.Next = observedNode;
            } while (!ReferenceEquals(observedNode, Interlocked.CompareExchange(ref _changes, newNode, observedNode)));

            OnDirty();
        }

        public sealed override void Delete(string fullPath) {
            FlushThenDelete(_dataStoreLocator.Resolve(), fullPath);
        }

        protected void Flush() {
            FlushThenDelete(_dataStoreLocator.Resolve(), null);
        }

        void FlushThenDelete(IDataStore dataStore, string fullPathToDelete) {
            using(Tracing.StartBackgroundActivity("RelationalProfileRepository.FlushThenDelete", null)) {
                var changes = GrabChanges();
                var updater = new RelationalProfileUpdater(dataStore);
                // Each chunk becomes one database batch through Update.
                foreach(var chunk in changes.ChunksOf(1000))
                    updater.Update(chunk);

                // The deletion runs after pending changes are saved, so earlier writes under that
                // path are not applied after it.
                if(fullPathToDelete != null) {
                    TelemetryTransactionTrace.AddContext("v1.fullpathtodelete", fullPathToDelete);
                    updater.Delete(fullPathToDelete);
                }
            }
        }

        private IEnumerable<RelationalProfileChange> GrabChanges() {
            // OnClean runs before the stack is taken. A change pushed after the exchange then
            // calls OnDirty and schedules a new flush, so it is not left waiting.
            OnClean();
            var grabbedChanges = Interlocked.Exchange(ref _changes, null);
            return EnumerateFrom(grabbedChanges);
        }

        private IEnumerable<RelationalProfileChange> EnumerateFrom(ChangeNode node) {
            // The stack is newest-first, and nodes are equal when root and path match, so only the
            // newest change per path is yielded. For example, setting a=1 then a=2 saves only a=2.
            var uniquePaths = new HashSet<ChangeNode>();
            while(node != null) {
                if(uniquePaths.Add(node))
                    yield return node;
                node = node.Next;
            }
        }

        private sealed class ChangeNode : RelationalProfileChange {
            private readonly string _root;
            private readonly ProfilePath _path;
            public ChangeNode Next;

            public ChangeNode(string root, ProfilePath path, string value) {
                _root = root;
                _path = path;
                Value = value;
            }

            public IEnumerable<string> FullPath {
                // For a root "/x" and a path /a/b: the split gives "", "x", Skip drops the leading
                // "", and the reversed leaf-to-root walk gives a, b, so the result is x, a, b.
                get { return RootNames.Concat(PathNames.Reverse()); }
            }

            public string Value { get; private set; }

            private IEnumerable<string> RootNames {
                get {
                    return _root.Split('/').Skip(1);
                }
            }

            private IEnumerable<string> PathNames {
                get {
                    for(var path = _path; !path.IsRoot; path = path.Parent)
                        yield return path.Name;
                }
            }

            private bool Equals(ChangeNode other) {
                // Reference checks suffice for paths, since ProfilePath instances are interned.
                return ReferenceEquals(other._root, _root) && ReferenceEquals(other._path, _path);
            }

            public override bool Equals(object other) {
                return Equals((ChangeNode)other);
            }

            public override int GetHashCode() {
                unchecked {
                    return (System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(_root) * 397) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(_path);
                }
            }

            public override string ToString() {
                return _root + (_path.IsRoot ? string.Empty : _path.ToString()) + " = " + Value;
            }
        }

        protected abstract void OnDirty();
        protected abstract void OnClean();
    }

    public sealed class AutoFlushRelationalProfileRepository : FlushingRelationalProfileRepository, IDisposable {
        private readonly IExceptionLogger _logger;
        private readonly Timer _timer;
        private volatile bool _isScheduled;

        public AutoFlushRelationalProfileRepository(ILocatorFor<IDataStore> dataStoreLocator, IExceptionLogger logger) : base(dataStoreLocator) {
            _logger = logger;
            // Created stopped, with no due time and no period. OnDirty arms it.
            _timer = new Timer(FlushingCallback, null, Timeout.Infinite, Timeout.Infinite);
            // Flushes pending changes when the app domain unloads.
            AppDomain.CurrentDomain.DomainUnload += OnDomainUnload;
        }

        private void FlushingCallback(object state) {
            try {
                using(Tracing.StartRootBackgroundActivity("AutoFlushRelationalProfileRepository.FlushingCallback", null)) {
                    Flush();
                }
            }
            catch(Exception exception) {
                // Exceptions are logged and not rethrown. Changes already taken from the stack are
                // not put back.
                _logger.Log(exception);
            }
        }

        /// <summary>
        /// The timer is stopped and the unload handler detached before the final flush, so neither
        /// can start another flush afterward.
        /// </summary>
        public void Dispose() {
            _timer.Dispose();
            AppDomain.CurrentDomain.DomainUnload -= OnDomainUnload;
            Flush();
        }

        private void OnDomainUnload(object sender, EventArgs e) {
            Dispose();
        }

        protected override void OnDirty() {
            // Only the first change after a flush arms the timer. It fires once, 11000 ms later
            // (period Infinite), and changes arriving meanwhile ride along with that flush.
            if(!_isScheduled) {
                _isScheduled = true;
                _timer.Change(11000, Timeout.Infinite);
            }
        }

        protected override void OnClean() {
            _isScheduled = false;
        }
    }

    public sealed class ManualFlushRelationalProfileRepository : FlushingRelationalProfileRepository {
        public ManualFlushRelationalProfileRepository(ILocatorFor<IDataStore> dataStoreLocator) : base(dataStoreLocator) { }
        protected override void OnDirty() { }
        protected override void OnClean() { }
        /// <summary>
        /// Hides the protected Flush with a public one so callers decide when to write.
        /// </summary>
        public new void Flush() { base.Flush(); }
    }
}
