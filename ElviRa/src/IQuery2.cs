/*
 * A query over one asset type. It starts from a root oid or relation, selects attributes, and is
 * narrowed by filters, find, paging, grouping, ordering, context and a moment slice. Sub-queries,
 * group queries and sub-selects are derived from it by relation, it can be written as XML, and its
 * token identifies it.
 */
using System.Collections.Generic;
using System.Xml;
using ElviRa.Eventing;

namespace ElviRa
{
    public interface IQuery2
    {
        Oid RootOid { get; set; }
        IAttributeDefinition RootRelation { get; set; }
        IAssetType AssetType { get; }
        bool Recursive { get; }
        AttributeSelection Selection { get; set; }
        void Select(IAttributeDefinition selection);
        void Select(string attributeName);
        QueryContext Context { get; }
        QueryFilter Filter { get; set; }
        QueryFilter2 Filter2 { get; set; }
        OrderBy OrderBy { get; set; }
        QueryFind Find { get; set; }
        Paging Paging { get; set; }
        GroupBy GroupBy { get; set; }
        IQuery2 SubQuery { get; }
        IAttributeDefinition ParentRelation { get; set; }
        Oid ParentOid { get; set; }
        FilterContext FilterContext { get; }
        IEnumerable<IQuery2> GroupQueries { get; }
        string Token { get; }
        bool ConsiderDeleted { get; set; }
        /// <summary>
        /// IsHistorical is write-only; no getter reads it back.
        /// </summary>
        bool IsHistorical { set; }
        object MomentSlice { get; set; }
        IQuery2 GetSubQuery(IAttributeDefinition relation, IAttributeDefinition parentrelation);
        IQuery2 GetGroupQuery(IAttributeDefinition relation);
        void ToXml(XmlWriter writer);
        XmlNode ToXml();
        void Exclude(IAttributeDefinition attributeDefinition, object value);
        void Include(IAttributeDefinition attributeDefinition, object value);
        /// <summary>
        /// This overload takes a recursion flag where the other GetSubQuery takes a parent
        /// relation.
        /// </summary>
        IQuery2 GetSubQuery(IAttributeDefinition relation, bool recursive);
        IQuery2 SubSelect(IAttributeDefinition relation);
        IEnumerable<IQuery2> SubSelects { get; }
        bool NeedTotal { get; set; }
    }
}
