/*
 * Wraps an IPersonalConfigRepository with a per-instance cache of single values keyed by member,
 * type and instance. The listing overload bypasses the cache. StorePersonal and DeletePersonal
 * first raise OnStoreChange, which the coordinator wires so that other instances evict that key.
 * They then call the wrapped repository and finally update this instance's own cache.
 */
using System.Collections.Generic;
using System;
using ElviRa.DocumentStorage;

namespace ElviRa.Web
{

    public class MemoizedPersonalConfigRepository : IMemoizedPersonalConfigRepository, IPersonalConfigRepository
    {
        public Action<PersonalConfigRepositoryKey, MemoizedPersonalConfigRepository> OnStoreChange { get; set; }

        public void HandleInvalidationRequest(object sender, CacheInvalidationArgs args)
        {
            // Skips notifications this instance sent itself, since it updates its own entry
            // directly.
            if (this != sender)
            {
                InvalidateCache(args.Key);
            }
        }

        /// <summary>
        /// Plain Dictionary; every access is made while holding a lock on the dictionary itself.
        /// </summary>
        private readonly IDictionary<PersonalConfigRepositoryKey, object> _cache
            = new Dictionary<PersonalConfigRepositoryKey, object>();
        private readonly IPersonalConfigRepository _configRepositoryImplementation;
        public MemoizedPersonalConfigRepository(IPersonalConfigRepository repo)
        {
            _configRepositoryImplementation = repo;
        }

        public void InvalidateCache(PersonalConfigRepositoryKey key)
        {
            lock (_cache)
            {
                _cache.Remove(key);
            }
        }

        public T RetrievePersonal<T>(int member, string type, string instance)
        {
            var key = new PersonalConfigRepositoryKey(member, type, instance);
            // The lock is released during the wrapped call. Two threads missing the same key may
            // both fetch, and the later write wins.
            lock (_cache)
            {
                // ContainsKey is used, so a cached null or default value still counts as a hit and
                // is not fetched again.
                if (_cache.ContainsKey(key))
                {
                    return (T)_cache[key];
                }
            }
            // Whatever comes back is cached, including null or default values.
            var result = _configRepositoryImplementation.RetrievePersonal<T>(key.Member, key.Type, key.Instance);
            lock (_cache)
            {
                _cache[key] = result;
            }
            return result;
        }
        public IEnumerable<KeyValuePair<string, T>> RetrievePersonal<T>(int member, string type)
        {
            return this._configRepositoryImplementation.RetrievePersonal<T>(member, type);
        }

        protected void StoreChanged(int member, string type, string instance) {
            OnStoreChange?.Invoke(new PersonalConfigRepositoryKey(member, type, instance), this);
        }
        public void StorePersonal<T>(int member, string type, string instance, T value)
        {
            // Other caches are told to evict before the wrapped store runs.
            StoreChanged(member, type, instance);
            _configRepositoryImplementation.StorePersonal(member, type, instance, value);
            lock (_cache)
            {
                // The value passed in is cached directly, without reading it back from the wrapped
                // repository.
                _cache[new PersonalConfigRepositoryKey(member, type, instance)] = value;
            }
        }
        public void DeletePersonal(int member, string type, string instance)
        {
            StoreChanged(member, type, instance);
            this._configRepositoryImplementation.DeletePersonal(member, type, instance);
            lock (_cache)
            {
                _cache.Remove(new PersonalConfigRepositoryKey(member, type, instance));
            }
        }
    }

    /// <summary>
    /// Carries the key that subscribers should evict.
    /// </summary>
    public class CacheInvalidationArgs : EventArgs
    {
        public CacheInvalidationArgs(PersonalConfigRepositoryKey key)
        {
            Key = key;
        }

        public PersonalConfigRepositoryKey Key { get; private set; }
    }
}
