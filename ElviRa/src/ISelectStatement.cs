/*
 * A select statement built up step by step from attribute selections, where conditions, find,
 * filter, context, ordering and the retrieve-deleted flag, then executed against a data store. The
 * Execute overloads add an asset creator, and paging by start and count that returns the total
 * through an out parameter, with needTotal passed alongside. Child, group and sub-select
 * statements are derived by relation.
 */
using System.Collections;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa
{
    public interface ISelectStatement
    {
        void Select(IAttributeDefinition attribdef);
        void Where(bool polarity, IAttributeDefinition attribdef, object value);
        void Find(AttributeSelection sel, string value);
        IFilter Filter { get; }
        void Context(ContextMap map, bool polarity, IAssetType contexttype, object value);
        void OrderBy(IAttributeDefinition attribdef, Order direction);
        bool RetrieveDeleted { get; set; }
        IAttributeDefinition ParentRelation { set; }
        IDictionary FilterContext { get; set; }
        AssetList Execute(ElviRa.Data.IDataStore store);
        AssetList Execute(ElviRa.Data.IDataStore store, IAssetCreator assetCreator);
        AssetList Execute(ElviRa.Data.IDataStore store, int start, int count, out int total, bool needTotal);
        AssetList Execute(ElviRa.Data.IDataStore store, int start, int count, out int total, bool needTotal, IAssetCreator assetCreator);
        ISelectStatement GetChildStatement(IAttributeDefinition relation, bool recurse);
        ISelectStatement GetGroupStatement(IAttributeDefinition relation);
        ISelectStatement GetSubSelect(IAttributeDefinition relation, bool recursive);
    }
}
