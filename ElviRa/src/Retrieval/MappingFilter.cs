/*
 * Adapts the fluent filter API onto a QueryFilter2 and keeps a single OR term for the asset type,
 * which all successive Or calls share.
 */
using ElviRa.Utility;

namespace ElviRa.Retrieval
{
    internal class MappingFilter<T> : IMappingFilter<T>
    {
        private readonly QueryFilter2 _filter;
        private readonly IAssetType _assetType;
        private IMappingFilterTerm<T> _orTerm;

        public MappingFilter(QueryFilter2 filter, IAssetType assetType)
        {
            _filter = filter;
            _assetType = assetType;
        }

        public IMappingFilterTerm<T> Or()
        {
            return OrTerm;
        }

        public IMappingFilter<T> OrWhere(string attributeName, object value)
        {
            return OrTerm.Where(attributeName, value);
        }

        public IMappingFilter<T> OrWhereExists(string attributeName)
        {
            return OrTerm.WhereExists(attributeName);
        }

        /// <summary>
        /// Creates the OR term on first use from _filter.Or() and reuses it afterwards, so
        /// _filter.Or() runs at most once per filter and all Or conditions land in the same term.
        /// </summary>
        private IMappingFilterTerm<T> OrTerm
        {
            get
            {
                if (_orTerm == null)
                {
                    _orTerm = new MappingFilterTerm<T>(_filter.Or(), _assetType, this);
                }
                return _orTerm;
            }
        }
    }
}
