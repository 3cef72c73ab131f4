/*
 * Defers service calls. Add queues either an operation to execute or an asset to save. Send runs
 * the queue in the order it was added and then empties it. Dispose calls Send, so a using block
 * flushes on exit. A key cache drops repeated requests until the next Send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Contract;

namespace ElviRa.Model {
    public class UnitOfWork : IUnitOfWork, IDisposable {
        private event Action _actions;
        private readonly IServices _services;
        private readonly string _changeComment;
        private readonly IDictionary<object, bool> _cache = new Dictionary<object, bool>();
        
        public UnitOfWork(IServices services) {
            _services = services;
        }

        public UnitOfWork(IServices services, string changeComment)
            : this(services) {
            _changeComment = changeComment;
        }

        public void Add(IOperation operation, IDictionary arguments, Oid oid) {
            var key = new Triple<IOperation, IDictionary, Oid>(operation, arguments, oid);
            if(_cache.ContainsKey(key)) {
                return;
            }
            _cache.Add(key, true);

            // The captured change comment is the one given to the constructor, or null when the
            // one-argument constructor was used.
            _actions += () => _services.Execute(operation, oid, arguments, _changeComment);
        }

        public void Add(Asset asset) {
            var key = new Pair<Oid, IAssetType>(asset.Oid, asset.AssetType);
            if(_cache.ContainsKey(key)) {
                return;
            }
            _cache.Add(key, true);

            // Later changes to the same asset object are still saved, because the queued action
            // holds the asset reference rather than a copy.
            _actions += () => _services.Save(asset, _changeComment);
        }

        public void Send() {
            // If a queued action throws, the later actions are skipped and the cache and queue are
            // kept, because the clearing lines are never reached.
            if(_actions != null)
                _actions();
            _cache.Clear();
            _actions = null;
        }

        public void Dispose() {
            Send();
        }
    }
}
