/*
 * Carries what a save needs: the asset type, its Oid (null for a create), the new attribute
 * values, and the member Oid and Ideas user id token, which are read from the user info on each
 * access.
 */
using System.Collections.Generic;

namespace ElviRa.Domain.Ideas
{
    public class SaveContext : ISaveContext
    {
        private readonly IdeasUserInfo _userInfo;

        public SaveContext(IAssetType assetType, Oid oid, IdeasUserInfo userInfo, IDictionary<IAttributeDefinition, object> newValues)
        {
            AssetType = assetType;
            this.Oid = oid;
            _userInfo = userInfo;
            NewValues = newValues;
        }

        public IAssetType AssetType { get; private set; }
        public Oid Oid { get; private set; }
        public IDictionary<IAttributeDefinition, object> NewValues { get; private set; }
        public Oid MemberOid
        {
            get { return _userInfo.MemberOID; }
        }
        public string IdeasUserIdToken
        {
            get { return _userInfo.IdeasUserIDToken; }
        }

    }
}
