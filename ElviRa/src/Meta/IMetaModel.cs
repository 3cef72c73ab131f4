/*
 * Looks up asset types, attribute definitions, operations and event definitions by token, with Try
 * forms for three of them that report success through a bool. It lists all or only leaf asset
 * types and gives initializers. It builds select statements for an asset type or from a root
 * relation, taking deleted-asset, moment-slice, filter-context and instigator arguments. It also
 * gives a batch, rights and privileges as named bit collections, and the current time zone.
 * Through its base interfaces it resolves names and supplies local time and UTC conversion.
 */
using System;
using System.Collections;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    /// <summary>
    /// IMetaModel should really be called ISchema since it defines the complete schema of the asset repository at runtime.
    /// </summary>
    public interface IMetaModel : INameResolver, ITimeProvider
    {
        IAssetType GetAssetType(string token);
        ICollection GetAllAssetTypes();
        ICollection GetAllLeafAssetTypes();
        IAssetInitializer GetInitializer(IAssetType assettype);
        IAttributeDefinition GetAttributeDefinition(string token);
        IOperation GetOperation(string optoken);
        IEventDefinition GetEventDefinition(string token);
        ISelectStatement GetSelectStatement(IAssetType assettype, bool considerdeleted, object momentslice, Oid instigator);
        ISelectStatement GetRootRelationSelectStatement(IAttributeDefinition relation, Oid rootoid, bool considerdeleted, object momentslice, IDictionary filtercontext, Oid instigator);
        IBatch GetBatch();
        NamedBitCollection AllRights { get; }
        NamedBitCollection AllPrivileges { get; }
        NamedBitCollection Privileges(string token);
        NamedBitCollection Rights(string token);
        bool TryGetAttributeDefinition(string token, out IAttributeDefinition def);
        bool TryGetOperation(string token, out IOperation op);
        bool TryGetAssetType(string token, out IAssetType assettype);
        TimeZoneInfo CurrentTimeZone { get; }

    }
}
