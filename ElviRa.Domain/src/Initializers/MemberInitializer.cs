/*
 * Gives each new Member a default role: it looks up the Role whose name matches a configured
 * value, or a fixed fallback string when that setting is absent, and stores that role's Oid in
 * Member.DefaultRole. The context is not consulted.
 */
using System;
using static ElviRa.Extensions;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	public class MemberInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var roleType = meta.GetAssetType("Role");
				var defaultRoleName = LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultDefaultRole) ?? "Role.Name'Team Lead";

				var query = new Query2(roleType);
				query.Filter.Include(roleType.NameAttribute, defaultRoleName);

				// Takes the first match. With no match the indexing throws, and the catch below
				// rethrows that as a DataException.
				var defaultRole = svc.Retrieve(query).Assets[0];
				asset.SetAttributeValue(meta.GetAttributeDefinition("Member.DefaultRole"), defaultRole.Oid);

				return true;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize Member.", ex);
			}
		}
		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}
	}
}
