/*
 * Handles invited members who have not yet set a username. Get returns the member's nickname, name
 * and phone when the oid token names a member with a null Username that also passes the
 * IsCollaborator and AssetState filter. Complete checks the same null-Username condition, then
 * saves the username, password and contact details on one asset.
 */
using System.Data;
using System.Linq;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.UnauthenticatedServices
{
	public class PendingMemberService : IPendingMemberService
	{
		readonly IDataStore _dataStore;
		readonly IMetaModel _meta;

		public PendingMemberService(IDataStore dataStore, IMetaModel meta)
		{
			_dataStore = dataStore;
			_meta = meta;
		}

		public Asset Get(string memberOid)
		{
			BackdoorServices services = new BackdoorServices(_meta, _dataStore);
			var oid = Oid.FromToken(memberOid, _meta);
			IAssetType memberType = _meta.GetAssetType("Member");
			Query2 query = new Query2(oid);
			query.Select("Nickname");
			query.Select("Name");
			query.Select("Phone");
			query.Filter.Include(
				memberType.GetAttributeDefinition("Username"),
				Expression.Null()

				);
			// The Inactive state goes into the filter token as its byte value.
			query.Filter2.FromToken(string.Format("Member.IsCollaborator='true'|Member.AssetState!='{0}'", (byte)MemberState.Inactive), _meta);

			var result = services.Retrieve(query);
			// Returns null when no member matches.
			return result.Assets.FirstOrDefault();
		}

		public void Complete(string memberOid, string username, string password, string name, string nickname, string phoneNumber)
		{
			var services = new BackdoorServices(_meta, _dataStore);
			var oid = Oid.FromToken(memberOid, _meta);
			Query2 query = new Query2(oid);
			// A null Username marks the invitation as unused; once Complete saves a username, this
			// oid no longer matches.
			query.Filter.Include(
				_meta.GetAssetType("Member").GetAttributeDefinition("Username"),
				Expression.Null()
				); //don't duplicate
			var result = services.Retrieve(query);
			// Any count other than exactly one match throws, including an invitation that has
			// already been completed.
			if (result.TotalAvailable != 1)
			{
				throw new DataException("InviteMember'Token'NotValid");
			}
			// Only the five listed attributes are set, on a new asset that carries the member's
			// oid.
			var newDetails = new StandardAsset(oid);
			newDetails.SetAttributeValue("Username", username);
			newDetails.SetAttributeValue("Password", password);
			newDetails.SetAttributeValue("Nickname", nickname);
			newDetails.SetAttributeValue("Name", name);
			newDetails.SetAttributeValue("Phone", phoneNumber);
			services.Save(newDetails, "Completing Member Invitation");
		}
	}
}
