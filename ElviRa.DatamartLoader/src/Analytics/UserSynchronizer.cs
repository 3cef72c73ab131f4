/*
 * Mirrors enterprise logins into the analytics user store. Synchronize loads the dbo.V1Logins
 * mapping from MemberKey to UserID and reads the enterprise members with ExtractSql. It then
 * updates users whose member key is already mapped and queues the rest. Mapped user IDs that match
 * no extracted member are removed from the mapping and through AdHoc before the queued users are
 * created and mapped. Finally every UserRole row with RoleID 1 is deleted.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ninject;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class UserSynchronizer
	{
		/// <summary>
		/// Only base assets whose AssetState is 64, 128 or 255 are kept, and the string tables are
		/// left joined so a member with no email or name still returns a row.
		/// </summary>
		private const string ExtractSql = @"
				select 
					M.ID MemberKey, 
					Username UserName, 
					Email.Value Email, 
					Name.Value Name, 
					IsLoginDisabled,
                    M.DefaultRoleID
				from dbo.Login L
				join dbo.Member_Now M on M.ID=L.ID
				join dbo.BaseAsset_Now B on B.ID=M.ID
				left join dbo.String Nickname on Nickname.ID=Nickname
				left join dbo.String Email on Email.ID=Email
				left join dbo.String Name on Name.ID=Name
                where AssetState in (64, 128, 255)";
		private readonly EnterpriseConnection _enterpriseConnection;
		private readonly AdHocMetaConnection _adHocMetaConnection;
		private readonly log4net.ILog _log;
		private readonly AdHoc _adHoc;

		public UserSynchronizer(AdHocMetaConnection adHocMetaConnection, EnterpriseConnection enterpriseConnection,
            log4net.ILog log, AdHoc adHoc)
		{
			_enterpriseConnection = enterpriseConnection;
			_adHocMetaConnection = adHocMetaConnection;
			_log = log;
			_adHoc = adHoc;
		}

		public void Synchronize()
		{
			_log.Info("Synchronizing users");
			var users = new Table("dbo.V1Logins", _adHocMetaConnection).AllRecords.GetDictionary<int, int>("MemberKey", "UserID");
			var memberRecords = ExtractEnterpriseUsers().ToList();

			var members = new List<V1User>();
			var updateCount = 0;
			var newCount = 0;

			foreach (var member in memberRecords)
			{
				int userKey;

                if (users.TryGetValue(member.MemberKey, out userKey))
				{
                    // Setting UserId here matters to the orphan check below, which compares mapped
                    // IDs against each member's UserId.
                    member.UserId = userKey;
                    _log.DebugFormat("Updating user {0} ({1}).", userKey, member.MemberKey);
					UpdateUser(member);
					updateCount++;
				}
				else
				{
					members.Add(member);
				}
			}

			// Unmapped members still hold UserId 0 at this point. The Except result is lazy and is
			// enumerated again by each later use, including the final count.
			var orphanedUserIDs = users.Values.Except(memberRecords.Select(v1User => v1User.UserId));
			RemoveOrphanedUsers(orphanedUserIDs);

			foreach (var v1User in members)
			{
				_log.DebugFormat("Inserting user {0} ({1}).", v1User.UserName, v1User.UserName);
				v1User.UserId = InsertUser(v1User);
				newCount++;
			}
			// Runs after the inserts and deletes RoleID 1 rows for all users, not only those
			// touched in this run.
			ClearSystemAdminRole();

			_log.InfoFormat("\tUpdated {0}, Inserted {1}, Removed {2} Users.", updateCount, newCount, orphanedUserIDs.Count());
		}

		private void ClearSystemAdminRole()
		{
			_adHocMetaConnection.Execute("delete from dbo.UserRole where RoleID=1");
		}

        private void RemoveOrphanedUsers(IEnumerable<int> orphanedUserIDs)
		{
			// The mapping rows are deleted before the users themselves are removed through AdHoc.
			new Table("dbo.V1Logins", _adHocMetaConnection)
				.WhereFieldIn("UserID", orphanedUserIDs)
				.Delete();

			foreach (int userID in orphanedUserIDs)
			{
				_adHoc.RemoveUser(userID);
			}
		}

		/// <summary>
		/// Rows are yielded lazily and the reader stays open until enumeration ends, so
		/// Synchronize's ToList reads everything in one pass.
		/// </summary>
		private IEnumerable<V1User> ExtractEnterpriseUsers()
		{
			using (IDataReader reader = _enterpriseConnection.Query(ExtractSql))
			{
				// Ordinals are looked up once, before the loop, and reused for every row.
				int memberKeyIndex = reader.GetOrdinal("MemberKey");
				int userNameIndex = reader.GetOrdinal("UserName");
				int emailIndex = reader.GetOrdinal("Email");
				int nameIndex = reader.GetOrdinal("Name");
				int isLoginDisabledIndex = reader.GetOrdinal("IsLoginDisabled");
				int defaultRoleIdIndex = reader.GetOrdinal("DefaultRoleID");

				while (reader.Read())
				{
					// Email and name are read through ToString so a null from the left join becomes an empty
					// string; the other columns are read with typed getters.
					yield return new V1User(
						reader.GetInt32(memberKeyIndex),
						reader.GetString(userNameIndex),
						reader[nameIndex].ToString(),
						reader[emailIndex].ToString(),
						reader.GetBoolean(isLoginDisabledIndex),
						reader.GetInt32(defaultRoleIdIndex));
				}
			}
		}

		private void UpdateUser(V1User v1User)
		{
			_adHoc.UpdateUser(v1User);
		}

		private int InsertUser(V1User v1User)
		{
			v1User.UserId = _adHoc.CreateUser(v1User);
			_log.DebugFormat("Created User Record {0} for Member {1}", v1User.UserId, v1User.MemberKey);

			// Records the new mapping so that the next run updates this user instead of inserting
			// it again.
			new Table("dbo.V1Logins", _adHocMetaConnection).Insert(new { UserID = v1User.UserId, MemberKey = v1User.MemberKey }.Properties());

			return v1User.UserId;
		}
	}
}
