/*
 * Caches one UserProfileStore per user key, matched case-insensitively. Load has the repository
 * fill and track the store for the domain /user/ plus the lowercased key, so keys that differ only
 * in case share both the entry and the domain. Abandon and AbandonAll delete from the repository
 * and flush the cache together.
 */
using System;
using ElviRa.Profile;
using ElviRa.Profile.Relational;

namespace ElviRa.Web.Util
{
	public class UserProfileStoreManager : Cache<string, UserProfileStore>
	{
		private readonly RelationalProfileRepository _repo;

		public UserProfileStoreManager(RelationalProfileRepository repo):base(StringComparer.OrdinalIgnoreCase)
		{
			_repo = repo;
		}

		protected override UserProfileStore Load(string profileKey)
		{
			string domain = "/user/" + profileKey.ToLowerInvariant();

			var ups = new UserProfileStore();
			_repo.LoadAndTrack(ups, domain);
			return ups;
		}

		internal void Abandon(string profileKey)
		{
			var domain = "/user/" + profileKey.ToLowerInvariant();

			// Holding SyncRoot, the same lock the cache takes when adding keys, keeps the deletion
			// and the flush together. The flushed key is loaded again on its next access.
			lock (SyncRoot)
			{
				_repo.Delete(domain);
				Remove(profileKey);
			}
		}

		internal void AbandonAll()
		{
			const string domain = "/user";
			lock (SyncRoot)
			{
				_repo.Delete(domain);
				Clear();
			}
		}
	}
}
