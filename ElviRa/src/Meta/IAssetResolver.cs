/*
 * Resolves a name to an expression, given the source asset type, source attribute and a context.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IAssetResolver
    {
        Expression Resolve(String name, IAssetType sourceassettype, IAttributeDefinition sourceattribdef, IAssetResolverContext ctx);
    }
}
