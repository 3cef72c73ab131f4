/*
 * Save takes an ISaveContext and returns an int. The context carries the asset type, the asset and
 * member Oids, an Ideas user token, and new values keyed by attribute definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Domain.Ideas;

namespace ElviRa.Domain.Ideas
{
    public interface ISaveAsset
    {
        int Save(ISaveContext context);
    }

    public interface ISaveContext
    {
        IAssetType AssetType { get; }
        Oid Oid { get; }
        Oid MemberOid { get; }
        String IdeasUserIdToken { get; }

        IDictionary<IAttributeDefinition, object> NewValues { get; }
    }
}
