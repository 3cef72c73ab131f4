/*
 * A default rule is initialized with the same arguments as a rule base and returns an expression
 * for a target attribute's default value. Its context exposes the alias generator, main asset
 * type, table enlisting, attribute expressions for a select, and conditions.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IDefaultRule
    {
        void Initialize(IMetaModel meta, String name, string initializer);
        String Name { get; }
        Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target);
    }

    public interface IDefaultRuleContext : IRuleContext
    {
        AliasGenerator Generate { get; }
        IAssetType MainAssetType { get; }
        FromClause EnlistAssetTable(IAssetType assettype, SelectStatement select, FromClause table);
        Expression GetExpression(IAttributeDefinition definition, SelectStatement select, FromClause from);
        void SetCondition(IAttributeDefinition iattribdef, bool polarity, object value, SelectStatement select, FromClause table);
    }
}
