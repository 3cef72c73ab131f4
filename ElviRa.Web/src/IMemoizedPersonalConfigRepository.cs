/*
 * A personal config repository with memoized results: it invalidates one key, handles cache
 * invalidation events, and calls an optional nullable callback when the store changes for a key.
 */
using System;
using ElviRa.DocumentStorage;

namespace ElviRa.Web;

public interface IMemoizedPersonalConfigRepository : IPersonalConfigRepository
{
    void InvalidateCache(PersonalConfigRepositoryKey key);
    Action<PersonalConfigRepositoryKey, MemoizedPersonalConfigRepository>? OnStoreChange { get; set; }
    void HandleInvalidationRequest(object sender, CacheInvalidationArgs args);
}
