/*
 * Caches, per member ID, whether login is allowed, the default role name and the profile key.
 * These values are read from the Member asset through the meta model, using a data store resolved
 * on each load. A MemberChanged event removes that member's entry, so the next lookup reloads it.
 */
using System.Collections.Concurrent;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;
using ElviRa.Utility;

namespace ElviRa.Security
{
	public class MemberAccountTracker : IMemberAccountTracker
	{
		private struct MemberAccount
		{
			public bool IsLoginAllowed;
			public string DefaultRoleName;
			public string ProfileKey;
		}

		private readonly IMetaModel _meta;
		private readonly ILocatorFor<IDataStore> _dataStoreLocator;
		private readonly IAssetType _memberType;
		private readonly IAttributeDefinition _loginDisabled;
		private readonly IAttributeDefinition _defaultRole;
		private readonly IAttributeDefinition _profileKey;

		/// <summary>
		/// ConcurrentDictionary allows concurrent lookups. GetOrAdd may run RetrieveAccount more
		/// than once for one ID, but it stores only one result.
		/// </summary>
		private readonly ConcurrentDictionary<int, MemberAccount> _cache = new ConcurrentDictionary<int, MemberAccount>();

		public MemberAccountTracker(IMetaModel meta, ILocatorFor<IDataStore> dataStoreLocator, IDomainEvents events)
		{
			_meta = meta;
			_dataStoreLocator = dataStoreLocator;

			_memberType = _meta.GetAssetType("Member");
			_loginDisabled = _memberType.GetAttributeDefinition("IsLoginDisabled");
			_defaultRole = _memberType.GetAttributeDefinition("DefaultRole.Name");
			_profileKey = _memberType.GetAttributeDefinition("ProfileKey");

			events.MemberChanged += Reset;
		}

		/// <summary>
		/// Removing an entry that is absent is harmless, so the result of TryRemove is ignored.
		/// </summary>
		private void Reset(object sender, MemberEventArgs args)
		{
			var id = (int) args.MemberOid.Key;
			MemberAccount _;
			_cache.TryRemove(id, out _);
		}

		public bool IsLoginAllowed(int memberId)
		{
			return LocateAccount(memberId).IsLoginAllowed;
		}

		public string DefaultRoleName(int memberId)
		{
			return LocateAccount(memberId).DefaultRoleName;
		}

		public string ProfileKey(int memberId)
		{
			return LocateAccount(memberId).ProfileKey;
		}

		private MemberAccount RetrieveAccount(int memberId)
		{
			// Builds a select over Member assets with the three attributes, filtered to the one
			// member ID.
			var select = _meta.GetSelectStatement(_memberType, true, DB.Null, Oid.Null);
			select.Select(_loginDisabled);
			select.Select(_defaultRole);
			select.Select(_profileKey);
			select.Where(true, _memberType.IDAttribute, new Oid(_memberType, memberId));
			var member = select.Execute(_dataStoreLocator.Resolve());
			var account = new MemberAccount();
			// An unknown member gives the default struct: login not allowed and both names null.
			// LocateAccount caches that result too.
			if (member.Count > 0)
			{
				var asset = member[0];
				var loginDisabled = asset.GetAttributeValue(_loginDisabled);
				// A null IsLoginDisabled counts as disabled. For example, null becomes true, which
				// gives IsLoginAllowed false.
				account.IsLoginAllowed = !loginDisabled.IfNull(true);

				var defaultRole = asset.GetAttributeValue(_defaultRole);
				account.DefaultRoleName = defaultRole.IfNull<string>(null);

				var profileKey = asset.GetAttributeValue(_profileKey);
				account.ProfileKey = profileKey.IfNull<string>(null);
			}
			return account;
		}

		private MemberAccount LocateAccount(int memberId)
		{
			return _cache.GetOrAdd(memberId, RetrieveAccount);
		}
	}
}
