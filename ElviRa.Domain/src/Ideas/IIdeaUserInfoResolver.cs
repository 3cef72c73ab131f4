/*
 * Looks up the Ideas user ID linked to a member so that Ideas saves can run on that user's behalf.
 * ResolveForMember queries IdeasUserCache assets whose Member equals the given oid, reads
 * IdeasUserID from the first match and pairs it with the member oid.
 */
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public interface IIdeaUserInfoResolver {
        IdeasUserInfo ResolveForMember(Oid member);
    }

    public class IdeaUserInfoResolver : IIdeaUserInfoResolver {
        private readonly IServices _services;
        private readonly IAssetType _ideasUserCacheType;
        private readonly IAttributeDefinition _memberDef;
        private readonly IAttributeDefinition _userIdDef;

        public IdeaUserInfoResolver(IServices services, IMetaModel meta) {
            _services = services;
            _ideasUserCacheType = meta.GetAssetType("IdeasUserCache");
            _memberDef = _ideasUserCacheType.GetAttributeDefinition("Member");
            _userIdDef = _ideasUserCacheType.GetAttributeDefinition("IdeasUserID");
        }

        public IdeasUserInfo ResolveForMember(Oid memberId) {
            var query = new Query2(_ideasUserCacheType);
            query.Selection.Add(_userIdDef);
            query.Filter.Include(_memberDef, memberId);
            var assets = _services.Retrieve(query).Assets;
            // With no matching cache row the ID is built from DB.Null, and only the first row is
            // read if several match.
            var userId = new DB.BigInt(assets.Count > 0 ? assets[0].GetAttributeValue(_userIdDef) : DB.Null);
            return new IdeasUserInfo(userId, memberId);
        }
    }
}
