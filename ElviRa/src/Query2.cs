/*
 * Models one query as a tree and writes it out as XML. The query starts from an asset type, given
 * either directly or through RootOid and RootRelation, and carries selection, filters, context,
 * ordering, paging, grouping, deleted-handling and moment-slice settings. Sub-queries, group
 * queries and sub-selects are further Query2 instances that share this query's FilterContext
 * object, and ToXml recurses into each of them. A query may define one tree only: GetSubQuery
 * refuses once a sub-query, recursion or parent relation is present. MomentSlice and
 * ConsiderDeleted are read as derived values that combine explicit settings with the root Oid and
 * the attribute names used in the filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ElviRa.Xml;
using ElviRa.Meta;
using ElviRa.Parsing;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    public class Query2 : IQuery2
    {
        /// <summary>
        /// Builds a query rooted at a single Oid, using that asset type's ID attribute as the
        /// relation so that AssetType resolves through RootRelation; the query is not recursive,
        /// and a null rootoid throws here because its AssetType is read before the body runs.
        /// </summary>
        public Query2(Oid rootoid)
            : this(rootoid, rootoid.AssetType.IDAttribute, false) { }

        public Query2(Oid rootoid, IAttributeDefinition rootrelation, bool recursive)
            : this(rootoid, rootrelation, recursive, new FilterContext()) { }

        /// <summary>
        /// Shared by the public constructors and the child factories so that children can reuse an
        /// existing FilterContext; rootrelation is required because AssetType depends on it.
        /// </summary>
        private Query2(Oid rootoid, IAttributeDefinition rootrelation, bool recursive, FilterContext filtercontext)
        {
            if (rootrelation == null)
                throw new ArgumentNullException("rootrelation");

            RootOid = rootoid;
            RootRelation = rootrelation;
            Recursive = recursive;

            _filterContext = filtercontext;
        }

        public Query2(Oid rootoid, IAttributeDefinition rootrelation, IAttributeDefinition parentrelation)
            : this(rootoid, rootrelation, parentrelation, new FilterContext()) { }

        /// <summary>
        /// Builds the parent-linked form of a tree. Recursive stays false, and both relations must
        /// be non-null.
        /// </summary>
        private Query2(Oid rootoid, IAttributeDefinition rootrelation, IAttributeDefinition parentrelation, FilterContext filtercontext)
        {
            if (rootrelation == null)
                throw new ArgumentNullException("rootrelation");
            if (parentrelation == null)
                throw new ArgumentNullException("parentrelation");

            RootOid = rootoid;
            RootRelation = rootrelation;
            ParentRelation = parentrelation;
            _filterContext = filtercontext;
        }

        public Query2(IAssetType assettype) : this(assettype, null) { }

        /// <summary>
        /// RootRelation stays null in this form, so AssetType falls back to _assettype;
        /// parentrelation may be null, as the single-argument constructor passes.
        /// </summary>
        public Query2(IAssetType assettype, IAttributeDefinition parentrelation)
        {
            _assettype = assettype;
            ParentRelation = parentrelation;
            _filterContext = new FilterContext();
        }

        #region Query2 Members

        public Oid RootOid { get; set; }
        public IAttributeDefinition RootRelation { get; set; }

        public IAssetType AssetType
        {
            // RootRelation takes precedence when set: for Query2(oid) this returns
            // oid.AssetType.IDAttribute.RelatedAssetType, and _assettype is used only by the
            // asset-type constructors.
            get { return RootRelation != null ? RootRelation.RelatedAssetType : _assettype; }
        }

        public bool Recursive { get; private set; }

        private readonly IAssetType _assettype;

        private AttributeSelection _selection = new AttributeSelection();
        public AttributeSelection Selection
        {
            get { return _selection; }
            set { _selection = value; }
        }

        public void Select(IAttributeDefinition selection)
        {
            _selection.Add(selection);
        }

        public void Select(string attributeName)
        {
            // Resolves the name against AssetType, so that either a root relation or an asset type
            // must be set before this is called.
            _selection.Add(AssetType.GetAttributeDefinition(attributeName));
        }

        private readonly QueryContext _context = new QueryContext();
        public QueryContext Context
        {
            get { return _context; }
        }

        private QueryFilter _filter = new QueryFilter();
        public QueryFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        private QueryFilter2 _filter2 = new QueryFilter2();
        public QueryFilter2 Filter2
        {
            get { return _filter2; }
            set { _filter2 = value; }
        }

        private OrderBy _orderby = OrderBy.Empty;
        public OrderBy OrderBy
        {
            get { return _orderby; }
            set { _orderby = value; }
        }

        public QueryFind Find { get; set; }

        private Paging _paging = new Paging();
        public Paging Paging
        {
            get { return _paging; }
            set { _paging = value; }
        }

        private GroupBy _groupby = ElviRa.GroupBy.Empty;
        public GroupBy GroupBy
        {
            get { return _groupby; }
            set { _groupby = value; }
        }

        public IQuery2 SubQuery { get; private set; }
        public IAttributeDefinition ParentRelation { get; set; }
        public Oid ParentOid { get; set; }

        /// <summary>
        /// Readonly and passed by reference to every child created below, so terms added through
        /// any query in the tree are seen by all of them.
        /// </summary>
        private readonly FilterContext _filterContext;

        public FilterContext FilterContext
        {
            get { return _filterContext; }
        }

        /// <summary>
        /// Throws DataException if this query already has a sub-query, is recursive or has a parent
        /// relation. The new child has no RootOid and shares this FilterContext, and it is kept in
        /// SubQuery so that ToXml and ConsiderDeleted take it into account.
        /// </summary>
        public IQuery2 GetSubQuery(IAttributeDefinition relation, bool recursive)
        {
            if (SubQuery != null || Recursive || ParentRelation != null)
                throw new DataException("Query already has tree defined");

            SubQuery = new Query2(null, relation, recursive, FilterContext);
            return SubQuery;
        }

        public IQuery2 GetSubQuery(IAttributeDefinition relation, IAttributeDefinition parentrelation)
        {
            if (SubQuery != null || Recursive || ParentRelation != null)
                throw new DataException("Query already has tree defined");

            // Same guard as the recursive overload; the child is built with the parent-relation
            // constructor, so it is never recursive.
            SubQuery = new Query2(null, relation, parentrelation, FilterContext);
            return SubQuery;
        }

        private readonly IList<IQuery2> _querygroupby = new List<IQuery2>();
        public IEnumerable<IQuery2> GroupQueries
        {
            get { return _querygroupby; }
        }

        /// <summary>
        /// Unlike GetSubQuery this has no tree guard, so any number can be added. Each one is a
        /// recursive child with no RootOid and the shared FilterContext, and each is serialized as
        /// its own GroupQuery element.
        /// </summary>
        public IQuery2 GetGroupQuery(IAttributeDefinition relation)
        {
            IQuery2 query = new Query2(null, relation, true, FilterContext);
            _querygroupby.Add(query);

            return query;
        }

        /// <summary>
        /// Writes only the parts that differ from their defaults, in a fixed order, as child
        /// elements of whatever element the caller has opened. Child queries go last, each nested
        /// in its own wrapper element.
        /// </summary>
        public void ToXml(XmlWriter writer)
        {
            if (AssetType != null)
            {
                writer.WriteStartElement("AssetType");
                writer.WriteString(AssetType.Token);
                writer.WriteEndElement();
            }

            if (RootOid != null)
            {
                writer.WriteStartElement("RootOid");
                writer.WriteString(RootOid.Token);
                writer.WriteEndElement();
            }

            if (RootRelation != null)
            {
                writer.WriteStartElement("RootRelation");
                writer.WriteString(RootRelation.Token);
                writer.WriteEndElement();
            }

            if (ParentOid != null)
            {
                writer.WriteStartElement("ParentOid");
                writer.WriteString(ParentOid.Token);
                writer.WriteEndElement();
            }

            if (ParentRelation != null)
            {
                writer.WriteStartElement("ParentRelation");
                writer.WriteString(ParentRelation.Token);
                writer.WriteEndElement();
            }

            if (Recursive)
            {
                writer.WriteStartElement("Recursive");
                writer.WriteString(Boolean.TrueString);
                writer.WriteEndElement();
            }

            if (Selection.Count > 0)
            {
                writer.WriteStartElement("Selection");
                writer.WriteString(Selection.Token);
                writer.WriteEndElement();
            }

            if (Context.Count > 0)
            {
                writer.WriteStartElement("Context");
                writer.WriteString(Context.Token);
                writer.WriteElementString("Map", Context.Map.Token);
                writer.WriteEndElement();
            }

            if (Filter.Count > 0)
            {
                writer.WriteStartElement("Filter");
                writer.WriteString(Filter.Token);
                writer.WriteEndElement();
            }

            // Emptiness is checked on Filter2.Terms, whereas the other parts use Count.
            if (Filter2.Terms.Count > 0)
                writer.WriteElementString("Filter2", Filter2.Token);

            if (_filterContext.Count > 0)
            {
                writer.WriteStartElement("FilterContext");
                writer.WriteString(FilterContext.Token);
                writer.WriteEndElement();
            }

            if (Find != null)
            {
                writer.WriteStartElement("Find");

                writer.WriteStartElement("Text");
                writer.WriteString(Find.Value);
                writer.WriteEndElement();

                writer.WriteStartElement("In");
                writer.WriteString(Find.Fields.Token);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            if (OrderBy.Count > 0)
            {
                writer.WriteStartElement("OrderBy");
                writer.WriteString(OrderBy.Token);
                writer.WriteEndElement();
            }

            // NeedTotal is emitted only alongside non-default paging, so setting NeedTotal without
            // paging leaves no trace in the XML.
            if (!Paging.IsDefault)
            {
                writer.WriteStartElement("Paging");
                writer.WriteString(Paging.Token);
                writer.WriteEndElement();
                writer.WriteStartElement("NeedTotal");
                writer.WriteString(_needTotal.ToString());
                writer.WriteEndElement();
            }

            if (GroupBy.Count > 0)
            {
                writer.WriteStartElement("GroupBy");
                writer.WriteString(GroupBy.Token);
                writer.WriteEndElement();
            }

            // Compares the raw field rather than the MomentSlice property, so values derived from
            // the root Oid or filters are not written. Null and DB.Null are written as marker
            // text, and int or DateTime values go through XmlSerializer.
            if (_momentslice != UnassignedMomentSlice)
            {
                writer.WriteStartElement("MomentSlice");
                if (_momentslice == null)
                    writer.WriteString("null");
                else if (_momentslice == DB.Null)
                    writer.WriteString("DB.Null");
                else
                {
                    var ser = new XmlSerializer(_momentslice.GetType());
                    ser.Serialize(writer, _momentslice);
                }
                writer.WriteEndElement();
            }

            if (_considerdeleted)
            {
                writer.WriteStartElement("ConsiderDeleted");
                writer.WriteString(_considerdeleted.ToString());
                writer.WriteEndElement();
            }

            if (SubQuery != null)
            {
                writer.WriteStartElement("SubQuery");
                SubQuery.ToXml(writer);
                writer.WriteEndElement();
            }

            foreach (IQuery2 query in GroupQueries)
            {
                writer.WriteStartElement("GroupQuery");
                query.ToXml(writer);
                writer.WriteEndElement();
            }

            foreach (IQuery2 query in SubSelects)
            {
                writer.WriteStartElement("SubSelect");
                query.ToXml(writer);
                writer.WriteEndElement();
            }

        }

        /// <summary>
        /// Builds a standalone XmlDocument whose root element is Query, has the writer overload
        /// fill it and returns that root element.
        /// </summary>
        public XmlNode ToXml()
        {
            XmlDocument xml = new XmlDocument();
            XmlWriter writer = new XmlNodeWriter(xml, false);
            writer.WriteStartElement("Query");
            ToXml(writer);
            writer.WriteEndElement();
            return xml.DocumentElement;
        }

        #region FilterContext

        public void Exclude(IAttributeDefinition attributeDefinition, Object value)
        {
            // Both filter methods delegate to Filter, so repeated calls for the same attribute
            // merge into its existing term rather than replacing it.
            Filter.Exclude(attributeDefinition, value);
        }

        public void Include(IAttributeDefinition attributeDefinition, Object value)
        {
            Filter.Include(attributeDefinition, value);
        }

        #endregion

        public string Token
        {
            // Recomputed from ToXml on every read, so it reflects any change made after earlier
            // reads.
            get { return ToXml().OuterXml; }
        }

        /// <summary>
        /// Reading returns true if the flag is set explicitly, if any filter term names an
        /// attribute called IsDeleted, or if the SubQuery reports it. Group queries and sub-selects
        /// are not consulted, and setting false cannot override a true that comes from the filters.
        /// </summary>
        public bool ConsiderDeleted
        {
            get
            {
                if (_considerdeleted)
                    return true;

                if (AnyFilter(IsIsDeleted))
                    return true;

                return SubQuery != null && SubQuery.ConsiderDeleted;
            }
            set
            {
                _considerdeleted = value;
            }
        }

        private static bool IsIsDeleted(string attribName)
        {
            return attribName == "IsDeleted";
        }

        public bool IsHistorical
        {
            // Write-only switch that fills in or flips only the two marker states: true maps
            // unassigned or DB.Null to null, false maps unassigned or null to DB.Null, and an
            // explicit int or DateTime slice is left as it is.
            set
            {
                if (value)
                {
                    if (_momentslice == UnassignedMomentSlice || _momentslice == DB.Null)
                    {
                        _momentslice = null;
                    }
                }
                else
                {
                    if (_momentslice == UnassignedMomentSlice || _momentslice == null)
                    {
                        _momentslice = DB.Null;
                    }
                }
            }
        }

        /// <summary>
        /// Filtering on Key or Moment makes an unassigned MomentSlice read as null.
        /// </summary>
        private static bool ForcesHistorical(string attribName)
        {
            return attribName == "Key" || attribName == "Moment";
        }

        /// <summary>
        /// True if the predicate matches an attribute name in either Filter or Filter2, each
        /// checked with the matching AnyDefinitionIn overload.
        /// </summary>
        private bool AnyFilter(Func<String, bool> pred)
        {
            return AnyDefinitionIn(Filter, pred) || AnyDefinitionIn(Filter2, pred);
        }

        private static bool AnyDefinitionIn(QueryFilter filter, Func<String, bool> pred)
        {
            // Checks only the flat terms of a QueryFilter, one attribute definition per term.
            return filter.Terms.Any(term => pred(term.Definition.Name));
        }

        /// <summary>
        /// Walks nested filter groups recursively down to attribute terms and tests each definition
        /// name. Any other kind of term counts as no match, and an empty group yields false.
        /// </summary>
        private static bool AnyDefinitionIn(IQueryFilterTerm term, Func<String, bool> pred)
        {
            if (term is IQueryFilter)
            {
                var filter = (IQueryFilter) term;
                return filter.Terms.Any(childterm => AnyDefinitionIn(childterm, pred));
            }
            if (term is IAttributeTerm)
            {
                var attribterm = (IAttributeTerm) term;
                return pred(attribterm.Definition.Name);
            }
            return false;
        }

        /// <summary>
        /// A private sentinel instance, compared by reference, that lets _momentslice tell "never
        /// set" apart from an explicit null or DB.Null.
        /// </summary>
        private static readonly object UnassignedMomentSlice = new object();
        private object _momentslice = UnassignedMomentSlice;

        public Object MomentSlice
        {
            // When unassigned, the result is derived in this order: the root Oid's moment if it
            // has one and the relation is an IDAttributeDefinition, else null if any filter uses
            // Key or Moment, else DB.Null. Once any value has been stored, even null, it is
            // returned as is.
            get
            {
                if (_momentslice == UnassignedMomentSlice)
                {
                    if (RootOid != null && RootOid.HasMoment && RootRelation is IDAttributeDefinition)
                        return RootOid.Moment;
                    if (AnyFilter(ForcesHistorical))
                        return null;

                    return DB.Null;
                }

                return _momentslice;
            }
            // Accepts only null, DB.Null, Int32 or DateTime. A DateTime of Local kind is rejected,
            // while Utc and Unspecified are both accepted.
            set
            {
                if (value != null && value != DB.Null && !(value is Int32) && !(value is DateTime))
                {
                    throw new ArgumentTypeException("MomentSlice", "expected null, DB.Null, int, or DateTime");
                }
                if (value is DateTime && ((DateTime)value).Kind == DateTimeKind.Local)
                {
                    throw new ArgumentOutOfRangeException("MomentSlice", "cannot be Local");
                }
                        
                _momentslice = value;
            }
        }

        private readonly IList<IQuery2> _subselects = new List<IQuery2>();
        public IEnumerable<IQuery2> SubSelects
        {
            get { return _subselects; }
        }

        /// <summary>
        /// Adds a non-recursive child with no RootOid that shares this FilterContext. There is no
        /// tree guard, so any number can be added, and each is written as its own SubSelect
        /// element.
        /// </summary>
        public IQuery2 SubSelect(IAttributeDefinition relation)
        {
            var subquery = new Query2(null, relation, false, FilterContext);
            _subselects.Add(subquery);

            return subquery;
        }

        #endregion

        private bool _considerdeleted;
        private bool _needTotal;

        /// <summary>
        /// Written to XML only inside the paging block of ToXml.
        /// </summary>
        public bool NeedTotal
        {
            get { return _needTotal; }
            set { _needTotal = value; }
        }
    }
}
