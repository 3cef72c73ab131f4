/*
 * Tells whether an asset with a given Oid exists. DoesExist starts a QueryInstance on the Oid's
 * asset type, filtered on its ID attribute through the Includes extension. The instance becomes a
 * bool by running the query. Where can chain more criteria onto the same Query2 before that
 * conversion.
 */
using ElviRa.Retrieval;

namespace ElviRa.Querying {
    public class QueryRunner {
        private readonly IRetrieveData _dataRetriever;

        public QueryRunner(IRetrieveData dataRetriever) {
            _dataRetriever = dataRetriever;
        }

        public QueryInstance DoesExist(Oid oid) {
            IAssetType assetType = oid.AssetType;
            return new QueryInstance(assetType, _dataRetriever).Where(assetType.IDAttribute.Includes(oid));
        }

        public class QueryInstance {
            private readonly IRetrieveData _dataRetriever;
            private readonly Query2 _query;

            public QueryInstance(IAssetType assetType, IRetrieveData dataRetriever) {
                _dataRetriever = dataRetriever;
                _query = new Query2(assetType);
            }

            public QueryInstance Where(Criterion criterion) {
                criterion.Apply(_query);
                return this;
            }

            AssetList Assets { get { return _dataRetriever.Retrieve(_query).Assets; } }

            /// <summary>
            /// Each conversion calls Retrieve again through Assets; it yields true when the result
            /// holds at least one asset.
            /// </summary>
            public static implicit operator bool(QueryInstance instance) {
                return instance.Assets.Count > 0;
            }
        }
    }

    public static class QueryRunnerExtensions {
        public static Criterion Includes(this IAttributeDefinition definition, object value) {
            // The value passes through definition.Coerce before the criterion stores it.
            return new IncludeCriterion(definition, definition.Coerce(value));
        }
    }
}
