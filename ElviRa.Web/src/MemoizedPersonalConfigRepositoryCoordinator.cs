/*
 * Defines the cache key with value equality, plus a process-wide coordinator that links memoized
 * repositories. Register points a repository's OnStoreChange at InvalidateCaches and subscribes
 * that repository's handler to OnCacheInvalidated. A store in one repository then raises the event
 * with that repository as sender, and every other registered repository evicts the key.
 */
using System;
using ElviRa.DocumentStorage;

namespace ElviRa.Web
{
    public class PersonalConfigRepositoryKey
    {
        public int Member { get; }
        public string Type { get; }
        public string Instance { get; }

        public PersonalConfigRepositoryKey(int member, string type, string instance)
        {
            Member = member;
            Type = type;
            Instance = instance;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PersonalConfigRepositoryKey;
            // All three components must match. Strings compare by value.
            return other != null
                && other.Member == Member
                && other.Instance == Instance
                && other.Type == Type;
        }

        /// <summary>
        /// Equal keys always produce equal sums, as Dictionary lookups require.
        /// </summary>
        public override int GetHashCode() => Member.GetHashCode() + Instance.GetHashCode() + Type.GetHashCode();
    }

    public class MemoizedPersonalConfigRepositoryCoordinator
    {
        static MemoizedPersonalConfigRepositoryCoordinator _instance = null;
        MemoizedPersonalConfigRepositoryCoordinator() { }
        /// <summary>
        /// Created on first access.
        /// </summary>
        public static MemoizedPersonalConfigRepositoryCoordinator Instance => _instance ?? (_instance = new MemoizedPersonalConfigRepositoryCoordinator());
        public void Register(IMemoizedPersonalConfigRepository repo)
        {
            // Overwrites any earlier OnStoreChange. Registering the same repository twice
            // subscribes its handler twice.
            repo.OnStoreChange = InvalidateCaches;
            OnCacheInvalidated += repo.HandleInvalidationRequest;
        }

        public event CacheInvalidationHandler OnCacheInvalidated;

        public void InvalidateCaches(PersonalConfigRepositoryKey key, IMemoizedPersonalConfigRepository repository)
        {
            OnCacheInvalidated?.Invoke(repository, new CacheInvalidationArgs(key));
        }
    }
}
