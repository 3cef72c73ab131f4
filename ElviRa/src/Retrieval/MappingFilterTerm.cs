/*
 * Translates attribute names into the asset type's attribute definitions and adds the matching
 * equality or exists condition to a QueryFilterTerm. It then returns the root filter so the caller
 * can keep chaining.
 */
using ElviRa.Utility;

namespace ElviRa.Retrieval
{
    internal class MappingFilterTerm<T> : IMappingFilterTerm<T>
    {
        private readonly QueryFilterTerm _queryFilterTerm;
        private readonly IAssetType _assetType;
        private readonly IMappingFilter<T> _rootFilter;

        public MappingFilterTerm(QueryFilterTerm queryFilterTerm, IAssetType assetType, IMappingFilter<T> rootFilter)
        {
            _queryFilterTerm = queryFilterTerm;
            _assetType = assetType;
            _rootFilter = rootFilter;
        }

        public IMappingFilter<T> Where(string attributeName, object value)
        {
            // Names are resolved to definitions before any term is added. This passes the same
            // true flag as WhereExists.
            var attribute = _assetType.GetAttributeDefinition(attributeName);
            _queryFilterTerm.AddOperatorTerm(OpType.Equal, true, attribute, value);
            return _rootFilter;
        }

        public IMappingFilter<T> WhereExists(string attributeName)
        {
            var attribute = _assetType.GetAttributeDefinition(attributeName);
            _queryFilterTerm.AddExistsTerm(true, attribute);
            return _rootFilter;
        }

        public IMappingFilter<T> WhereNotExists(string attributeName)
        {
            var attribute = _assetType.GetAttributeDefinition(attributeName);
            // Passing false here is the only difference from WhereExists.
            _queryFilterTerm.AddExistsTerm(false, attribute);
            return _rootFilter;
        }
    }
}
