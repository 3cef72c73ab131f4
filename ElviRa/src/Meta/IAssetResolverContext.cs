/*
 * What a resolver can use while resolving: the batch, an alias generator, and adding new-value
 * assignment statements. It can also enlist an asset's table into a select, resolve nested assets
 * and attributes, and set relation conditions, each against a select and table passed in.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IAssetResolverContext
    {
        Batch Batch { get; }
        AliasGenerator Generate { get; }
        void AddNewValueAssignment(ElviRa.Relational.Statement statement);
        FromClause EnlistAssetTable(IAssetType assettype, SelectStatement select, FromClause table);
        Expression ResolveAsset(IAssetType assettype, String name, IAssetType sourceassettype, IAttributeDefinition sourceattribdef);
        void ResolveAttribute(IAttributeDefinition attribdef, String name, SelectStatement select, FromClause table);
        void SetCondition(IAttributeDefinition relation, bool polarity, object value, SelectStatement select, FromClause table);
    }
}
