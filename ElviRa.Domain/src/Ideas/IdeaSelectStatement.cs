/*
 * Fetches pages of idea items from the external service's list API and turns them into assets.
 * Callers call Configure first with the type and instigator, then add selections, equality
 * filters, find text and ordering. Execute then has Retrieve build a form from those settings, the
 * filter context and paging, and posts it through IHTTPAgent. Each row of the reply's "List"
 * becomes a StandardAsset. Composite attributes (INeedOtherAttributes) are replaced by their plain
 * inputs in the request and are computed afterwards from the same row. IdeaSelectContext carries
 * the row, asset, service URL and manage flag to each attribute's SelectValue.
 */
namespace ElviRa.Domain.Ideas
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Collections.Specialized;
    using System.Linq;

    using ElviRa.Data;
    using ElviRa.ServiceLocator;

    /// <summary>
    /// One instance is built per result row and handed to IdeaAttributeDefinition.SelectValue.
    /// </summary>
    internal class IdeaSelectContext
    {
        public IDictionary Result;
        public Asset Asset;
        public string ExternalUrl;
        /// <summary>
        /// Copied from the instigator's link status, so it is the same for every row of a query.
        /// </summary>
        public bool CanManage;
    }
    
    /// <summary>
    /// Builds a form-encoded POST for the service's list API and turns the JSON reply into assets.
    /// </summary>
    public class IdeaSelectStatement : ISelectStatement
    {
        /// <summary>
        /// Holds the selection as requested, composites included; the ID attribute is added only to
        /// a clone.
        /// </summary>
        private readonly AttributeSelection _selection = new AttributeSelection();

        /// <summary>
        /// Set by Configure; Retrieve and ProcessResponse dereference it, so Configure must run
        /// before Execute.
        /// </summary>
        private IIdeaAssetType AssetType;
        private Oid _instigator;
        /// <summary>
        /// Kept in call order and sent in that order; adding the same attribute twice sends it
        /// twice.
        /// </summary>
        private readonly List<OrderBase.OrderTerm> _orderBy = new List<OrderBase.OrderTerm>();

        private readonly IIdeaUserInfoResolver _userInfoResolver;
        /// <summary>
        /// Built over the same meta model; Where adds its equality terms here.
        /// </summary>
        private readonly IdeaFilter _filter;
        private readonly IIdeaMetaModel _metaModel;
        private readonly IHTTPAgent _httpAgent;

        /// <summary>
        /// Stays null until Find is called; null or empty sends no search field.
        /// </summary>
        private string _findText;
        private IDictionary _filterContext;
        /// <summary>
        /// Read by Retrieve and ProcessResponse, which is another reason Configure must run first.
        /// </summary>
        private IdeasUserInfo _userInfo;

        public IdeaSelectStatement(IIdeaMetaModel metaModel, IIdeaUserInfoResolver userInfoResolver, IHTTPAgent httpAgent)
        {
            RetrieveDeleted = false;
            _metaModel = metaModel;
            _filter = new IdeaFilter(metaModel);
            _userInfoResolver = userInfoResolver;
            _httpAgent = httpAgent;
        }

        public void Configure(IIdeaAssetType assetType, Oid instigator)
        {
            AssetType = assetType;
            _instigator = instigator;
            // The user link is resolved once here; it decides whether userId is sent and whether
            // CanManage is set.
            _userInfo = _userInfoResolver.ResolveForMember(_instigator);
        }

        #region ISelect Members

        public void Select(IAttributeDefinition attribdef)
        {
            _selection.Add(attribdef);
        }

        #endregion

        #region IFilter Members

        public void Where(bool polarity, IAttributeDefinition attribdef, object value)
        {
            // Only equality terms are added this way; other operators must go through Filter
            // directly.
            Filter.Attribute(OpType.Equal, polarity, attribdef, value);
        }

        /// <summary>
        /// Only the search text is kept; the selection argument is ignored.
        /// </summary>
        public void Find(AttributeSelection sel, string value)
        {
            _findText = value;
        }

        public IFilter Filter
        {
            get { return _filter; }
        }

        public void Context(ContextMap map, bool polarity, IAssetType contexttype, object value)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region IOrder Members

        public void OrderBy(IAttributeDefinition attribdef, Order direction)
        {
            _orderBy.Add(new OrderBase.OrderTerm(attribdef, direction));
        }

        #endregion

        #region ISelectStatement Members

        public object Moment { get; set; }
        public bool RetrieveDeleted { get; set; }
        public IAttributeDefinition ParentRelation { get; set; }
        public IDictionary FilterContext
        {
            // With no context set, a new empty table is returned on each read.
            get { return _filterContext ?? new Hashtable(); }
            set
            {
                // Stored here and pushed into the filter, and pushed again in AddFilter before the
                // token is built.
                _filterContext = value;
                _filter.FilterContext = value;
            }
        }

        public AssetList Execute(IDataStore store)
        {
            return Execute(store, StandardAssetCreator.Singleton);
        }

        public AssetList Execute(IDataStore store, IAssetCreator assetCreator)
        {
            throw new System.NotImplementedException();
        }

        public AssetList Execute(IDataStore store, int start, int count, out int total, bool needTotal)
        {
            return Execute(store, start, count, out total, needTotal, StandardAssetCreator.Singleton);
        }

        /// <summary>
        /// When the service is disabled, an empty list and a total of zero are returned without any
        /// request.
        /// </summary>
        public AssetList Execute(IDataStore store, int start, int count, out int total, bool needTotal, IAssetCreator assetCreator)
        {
            var ideasConfig = Locator.Resolve<IdeasConfig>();

            // Built fresh on each call, so it stays empty when the service is disabled.
            var returnValue = new AssetList();

            if (ideasConfig.IsEnabled)
            {
                var userInfo = _userInfoResolver.ResolveForMember(_instigator);
                // start and count are sent unchanged as pageStart and pageSize.
                var response = Retrieve(ideasConfig.Url, start, count, ideasConfig.Secret);
                // The reply must hold an enumerable "List" of dictionaries and an int "Total";
                // otherwise the casts throw.
                ProcessResponse((IEnumerable)response["List"], returnValue, ideasConfig.Url);
                // Total comes from the service whatever needTotal says.
                total = (int)response["Total"];
            }
            else
            {
                total = 0;
            }

            return returnValue;
        }

        private void ProcessResponse(IEnumerable results, AssetList assets, string externalUrl)
        {
            // Composite attributes are loaded after their inputs, from the same result row.
            var selection = GetFlattenedSelection()
                .Where(def => !(def is INeedOtherAttributes)).ToList();
            // Only composites selected directly are loaded; composites reached through another
            // composite's needs are expanded for the request but never loaded themselves.
            var neededOthers = _selection.Where(def => def is INeedOtherAttributes).ToList();

            foreach (IDictionary result in results)
            {
                // Each row must carry the ID attribute; GetFlattenedSelection always asks for it.
                var oidKey = (int)result[AssetType.IDAttribute.Name];
                // The ID value must unbox as int, or the cast throws for that row.
                var oid = new Oid(AssetType, oidKey);
                var asset = new StandardAsset(oid);
                assets.Add(asset);

                var context = new IdeaSelectContext
                {
                    Result = result,
                    Asset = asset,
                    ExternalUrl = externalUrl,
                    CanManage = _userInfo.IsLinkedToIdeasUser
                };

                // Every flattened definition is cast to IdeaAttributeDefinition, so a definition
                // of another kind throws here.
                foreach (IdeaAttributeDefinition definition in selection)
                {
                    object value = definition.SelectValue(context);
                    // A null multivalue loads nothing; a null single value loads as DB.Null.
                    if (definition.IsMultivalue)
                    {
                        if (value != null)
                        {
                            foreach (var iValue in (IEnumerable)value)
                            {
                                asset.LoadAttribute(definition, iValue);
                            }
                        }
                    }
                    else
                    {
                        asset.LoadAttribute(definition, value ?? DB.Null);
                    }
                }
                foreach (IdeaAttributeDefinition definition in neededOthers)
                {
                    // Composite values are loaded as returned, null included, with no multivalue
                    // split.
                    asset.LoadAttribute(definition, definition.SelectValue(context));
                }
            }
        }

        public IDictionary Retrieve(string ideasUrl, int pageStart, int pageSize, string secret)
        {
            // For example, a type mapped to "Idea" gives "{Url}/api/Idea", with no operation
            // segment.
            var ideasApiUrl = string.Format("{0}/api/{1}", ideasUrl, _metaModel.ResolveTypeName(AssetType));

            // Keys compare case-insensitively, so a later Add under a name differing only in case
            // adds a second value to the same field rather than a new field.
            var postData = new NameValueCollection(StringComparer.OrdinalIgnoreCase)
            {
                {"ActivationCode", secret}
            };

            if (_userInfo.IsLinkedToIdeasUser)
            {
                postData.Add("userId", _userInfo.IdeasUserIDToken);
            }

            AddSelection(postData);
            AddFilter(postData);
            AddPaging(postData, pageStart, pageSize);
            AddOrdering(postData);
            AddFind(postData);

            return _httpAgent.Post(ideasApiUrl, postData);
        }

        private void AddFind(NameValueCollection data)
        {
            if (!string.IsNullOrEmpty(_findText))
            {
                data.Add("search",_findText);
            }
        }

        /// <summary>
        /// Recursively replaces composite attributes with the attributes they need, so only plain
        /// fields are requested.
        /// </summary>
        private static AttributeSelection Flatten(AttributeSelection attributeSelection)
        {
            // Definitions keep selection order, with each composite replaced in place by its own
            // flattened needs.
            var result = new AttributeSelection();
            foreach (IAttributeDefinition definition in attributeSelection)
            {
                if (definition is INeedOtherAttributes)
                {
                    AttributeSelection others = ((INeedOtherAttributes)definition).GetNeededAttributes();
                    foreach (IAttributeDefinition other in Flatten(others))
                    {
                        result.Add(other);
                    }
                }
                else
                {
                    result.Add(definition);   
                }
            }
            return result;
        }

        private void AddSelection(NameValueCollection data)
        {
            var attributes = new List<string>();

            foreach (IAttributeDefinition definition in GetFlattenedSelection())
            {
                // For example, unmapped attributes named Title and ID give "Title,ID".
                attributes.Add(_metaModel.ResolveSelectName(definition));
            }

            var selection = string.Join(",", attributes.ToArray());
            if (!string.IsNullOrEmpty(selection))
            {
                data.Add("selection", selection);
            }
        }

        private AttributeSelection GetFlattenedSelection()
        {
            // A clone, so adding the ID attribute does not change the stored selection.
            var rawSelection = _selection.Clone();
            // Appended last so that ID is requested even when the caller selected nothing, since
            // ProcessResponse keys every asset on it.
            rawSelection.Add(AssetType.IDAttribute);

            return Flatten(rawSelection);
        }

        private void AddFilter(NameValueCollection data)
        {
            // Filter context is pushed again before the token is built, in case it was set after
            // construction.
            _filter.FilterContext = FilterContext;
            // The where token is sent as one field; each term's value follows as a separate field
            // named by the term.
            string filter = _filter.Token;

            if (!string.IsNullOrEmpty(filter))
            {
                data.Add("where", filter);
            }

            foreach (IdeaFilter.Term term in _filter.TermValues)
            {
                data.Add(term.Name, term.ValueToken);
            }

            // Every context entry becomes its own form field; a null value would throw on
            // ToString.
            foreach (object key in FilterContext.Keys)
            {
                data.Add(key.ToString(), FilterContext[key].ToString());
            }
        }

        private static void AddPaging(NameValueCollection data, int pageStart, int count)
        {
            // Invariant culture keeps the numbers free of culture-specific separators or digits.
            data.Add("pageStart", pageStart.ToString(CultureInfo.InvariantCulture));
            data.Add("pageSize", count.ToString(CultureInfo.InvariantCulture));
        }

        private void AddOrdering(NameValueCollection data)
        {
            var attributes = new List<string>();

            foreach (OrderBase.OrderTerm term in _orderBy)
            {
                // For example, Name descending followed by ID ascending gives "Name desc,ID".
                attributes.Add(_metaModel.ResolveOrderName(term.AttributeDefinition) + (term.Direction == Order.Descending ? " desc" : null));
            }

            var ordering = string.Join(",", attributes.ToArray());
            if (!string.IsNullOrEmpty(ordering))
            {
                data.Add("orderBy", ordering);
            }
        }

        #endregion

        #region ISelectStatement Members

        public ISelectStatement GetChildStatement(IAttributeDefinition relation, bool recurse)
        {
            throw new System.NotImplementedException();
        }

        public ISelectStatement GetGroupStatement(IAttributeDefinition relation)
        {
            throw new System.NotImplementedException();
        }

        public ISelectStatement GetSubSelect(IAttributeDefinition relation, bool recurse)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
