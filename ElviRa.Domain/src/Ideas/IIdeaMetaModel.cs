/*
 * Adds to the meta model, name resolver and time provider four methods that resolve attribute
 * definitions or asset types into filter, order, type and select names.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Ideas
{
    public interface IIdeaMetaModel : IMetaModel, INameResolver, ITimeProvider
    {
        string ResolveFilterName(IAttributeDefinition definition);
        string ResolveOrderName(IAttributeDefinition definition);
        string ResolveTypeName(IAssetType type);
        string ResolveSelectName(IAttributeDefinition definition);
    }
}
