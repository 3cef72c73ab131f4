/*
 * Persists IdeasUserCache entities as IdeasUserCache assets; only Save is implemented, while
 * finding, deleting and New throw NotImplementedException.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence {
	public class IdeasUserCacheMapper : IMapper<IdeasUserCache> {
		private readonly IAssetSaver _services;
		private readonly IMetaModel _meta;

		public IdeasUserCacheMapper(IAssetSaver service, IMetaModel meta) {
			_services = service;
			_meta = meta;
		}

		public IdeasUserCache FindById(string Oid) {
			throw new NotImplementedException();
		}

		public void Save(IdeasUserCache entity) {
			// A null Oid builds a new asset with Member, IdeasUserID and IdeasRole; otherwise only
			// IdeasRole is written, and the Oid returned by the saver is stored back on the
			// entity.
			var asset = entity.Oid == null ? Create(entity) : Update(entity);
			entity.Oid = _services.Save(asset);
		}

		public void Delete(string oid) {
			throw new NotImplementedException();
		}

		public IdeasUserCache New(string oid) {
			throw new NotImplementedException();
		}

		private Asset Create(IdeasUserCache entity) {
			IAssetType source = _meta.GetAssetType("IdeasUserCache");
			Asset result = new StandardAsset(source);
			Oid memberOid = Oid.FromToken(entity.MemberOid, _meta);
			result.SetAttributeValue("Member", memberOid);
			result.SetAttributeValue("IdeasUserID", entity.IdeasUserID);
			result.SetAttributeValue("IdeasRole", OptionalString(entity));
			return result;
		}

		/// <summary>
		/// A null role is passed as DB.Null rather than as a C# null.
		/// </summary>
		private static object OptionalString(IdeasUserCache entity) {
			object value = entity.IdeasUserRole;
			if (value == null) {
				value = DB.Null;
			}
			return value;
		}

		private Asset Update(IdeasUserCache entity) {
			Asset result = new StandardAsset(entity.Oid);
			result.SetAttributeValue("IdeasRole", OptionalString(entity));
			return result;
		}

	}
}
