/*
 * Gathers query settings through chained calls and turns them into a Query2 only when Retrieve
 * runs, then passes it to the delegate given at construction. Each call changes this builder and
 * returns it, and the selection, filter and include lists only grow, so repeated calls add to
 * earlier ones. From should be called before Retrieve; otherwise the source is the empty string.
 * The source is read as an oid token first and as an asset type name otherwise. GenerateQuery
 * casts its Query2 with "as", so a T that Query2 cannot be cast to reaches the delegate as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa.AssetRepository
{
    public class FluentQueryBuilder<T> : IFluentQueryBuilder where T : class
    {
        private readonly IMetaModel _metaModel;
        /// <summary>
        /// Appended to on every Select, Filter or Include call and never cleared.
        /// </summary>
        private readonly List<object> _selections = new List<object>();
        private readonly List<string> _filterTokens = new List<string>();
        private readonly List<InclusionTerm> _includeTerms = new List<InclusionTerm>();
        
        private string _assetSource = string.Empty;

        private Paging _paging;
        private string _sorting;
        private bool _needTotal;

        private readonly Func<T, IList<IAssetBase>> _executeRetrieve;

        public FluentQueryBuilder(
            IMetaModel metaModel, 
            Func<T, IList<IAssetBase>> executeRetrieve)
        {
            if (executeRetrieve == null)
            {
                throw new ArgumentNullException("executeRetrieve");
            }
            _metaModel = metaModel;
            _executeRetrieve = executeRetrieve; 
        }
        
        public IFluentQueryBuilder From(object assetSource)
        {
            if (assetSource == null)
            {
                throw new ArgumentNullException("assetSource");
            }

            // Any object is accepted if its ToString gives a non-blank asset type name or oid
            // token.
            var assetSourceToken = assetSource.ToString();
            if (string.IsNullOrWhiteSpace(assetSourceToken))
            {
                throw new ArgumentNullException("assetSource", "assetSource.ToString() must return a non-empty string");
            }
            _assetSource = assetSourceToken;
            return this;
        }

        public IFluentQueryBuilder Select(params object[] selections)
        {
            if (selections == null)
            {
                throw new ArgumentNullException("selections");
            }
            _selections.AddRange(selections);

            return this;
        }

        public IFluentQueryBuilder Filter(params string[] filterTokens)
        {
            if (filterTokens == null)
            {
                throw new ArgumentNullException("filterTokens");
            }
            // Each token is later parsed separately and applied to Filter2 in the order added.
            _filterTokens.AddRange(filterTokens);
            return this;
        }

        public IFluentQueryBuilder Include(string attributeName, object value)
        {
            if (string.IsNullOrWhiteSpace(attributeName))
            {
                throw new ArgumentNullException("attributeName", "attributeName must be a not null and non-empty string");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Values are converted to oids here, so a bad token fails when Include is called
            // rather than at Retrieve.
            var inclusionValue = GetInclusionValue(value);
            _includeTerms.Add(new InclusionTerm{AttributeName = attributeName, Value = inclusionValue});
            return this;
        }

        public IList<IAssetBase> Retrieve()
        {
            return this._executeRetrieve(this.GenerateQuery());
        }

        protected T GenerateQuery()
        {
            Query2 query;
            IAssetType assetType;
            // An oid token yields a query rooted at that single asset, with the type taken from
            // the oid. Any other text is looked up as an asset type name.
            if(Oid.TryFromToken(_assetSource, _metaModel, out Oid assetSourceOid))
            {
                assetType = assetSourceOid.AssetType;
                query = new Query2(assetSourceOid);
            }
            else
            {
                assetType = _metaModel.GetAssetType(_assetSource);
                query = new Query2(assetType);
            }
            
            if (_selections.Any())
            {
                // All selections are joined into one comma-separated string. For example,
                // Select("Name") and then Select("Number") give "Name,Number".
                var selections = string.Join(",", _selections);
                query.Selection = new AttributeSelection(selections, assetType);
            }
            foreach (var filterToken in _filterTokens)
            {
                  query.Filter2.FromToken(filterToken, assetType);
            }
            if (_includeTerms.Any())
            {
                foreach (var inclusion in _includeTerms)
                {
                    // Attribute names are resolved against the source asset type found above.
                    query.Include(assetType.GetAttributeDefinition(inclusion.AttributeName), inclusion.Value);
                }
            }
            if (_paging != null)
            {
                query.Paging = _paging;
            }
            if (_needTotal)
            {
                query.NeedTotal = true;
            }
            if (_sorting != null)
            {
                try
                {
                    // The sort is parsed against a type looked up by the raw source string, not
                    // against the assetType found above. Any exception is written to the console,
                    // and the query then runs without an order.
                    query.OrderBy = OrderBy.FromToken(_sorting, _metaModel.GetAssetType(_assetSource));
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Problem with setting query.OrderBy ={ex}");
                }
            }

            return query as T;
        }

        public IFluentQueryBuilder Page(int size, int start = 0)
        {
            // Paging takes start first and size second, the reverse of this method's parameter
            // order.
            _paging = new Paging(start, size);
            return this;
        }

        public IFluentQueryBuilder Sort(string attributeName)
        {
            _sorting = attributeName;
            return this;
        }

        /// <summary>
        /// Accepts a single Oid or string, or a generic list of Oid or string. Strings are
        /// converted with Oid.FromToken, and Oid values are kept as given.
        /// </summary>
        private object GetInclusionValue(object value)  
        {
            object inclusionValue = value;
            var potentialList = value;
            if (potentialList.IsList())
            {
                // The element type comes from the first generic argument, so a list value must be
                // of a generic type.
                var type = value.GetType().GetGenericArguments()[0];
                if (type == typeof (Oid))
                {
                    inclusionValue = value;
                }
                else if (type == typeof (String))
                {
                    // A string list is cast to IList<string>, so a List<string> works here.
                    inclusionValue = ((IList<string>) value).Select(x => Oid.FromToken(x, _metaModel)).ToList();
                }
                else
                {
                    throw new ArgumentException("List type must be Oid or string", "value");
                }
            }
            else if (value is Oid)
            {
                inclusionValue = value;
            }
            else if (value is String)
            {
                inclusionValue = Oid.FromToken((string)value, _metaModel);
            }
            else
            {
                throw new ArgumentException("Value must be Oid or string", "value");
            }
            return inclusionValue;
        }

        public IFluentQueryBuilder NeedTotal(bool needTotal)
        {
            _needTotal = needTotal;
            return this;
        }

    }
}
