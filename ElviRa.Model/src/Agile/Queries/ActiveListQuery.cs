/*
 * Builds a query that lists assets of the asset type named after T and keeps the current value
 * reachable. GetQuery resolves the asset type from the meta model and selects Name. It narrows by
 * scheme and team only when the type defines the matching attribute. It then adds an OR of a state
 * term and an ID term for the current value, and sorts by Order ascending. Name, AssetState, ID
 * and Order are fetched with GetAttributeDefinition, so the asset type must define them.
 */
using ElviRa.Model;
using ElviRa.Meta;

namespace ElviRa.Agile.Queries
{
    public class ActiveListQuery<T> : NamedQuery<T> where T : Entity
    {
        /// <summary>
        /// Taken from T's CLR class name, so that name must match an asset type in the meta model.
        /// </summary>
        private static string AssetTypeToken
        {
            get { return typeof(T).Name; }
        }
        private readonly T _currentValue;
        private readonly Oid _team;
        private readonly Oid _scheme;

        /// <summary>
        /// Passes a null scheme, so GetQuery skips the scheme filter.
        /// </summary>
        public ActiveListQuery(T currentvalue)
            : this(currentvalue, null, Oid.Null)
        { }

        public ActiveListQuery(T currentvalue, Oid scheme)
            : this(currentvalue, scheme, Oid.Null)
        { }

        public ActiveListQuery(T currentValue, Oid scheme, Oid team)
        {
            _currentValue = currentValue;
            _team = team;
            _scheme = scheme;
        }

        public override IQuery2 GetQuery(IMetaModel meta)
        {
            var type = meta.GetAssetType(AssetTypeToken);
            // A null current value becomes Oid.Null for the ID term below.
            var oid = _currentValue != null ? (Oid)_currentValue : Oid.Null;

            var query = new Query2(type);
            query.Selection.Add(type.GetAttributeDefinition("Name"));

            if (_scheme != null)
            {
                IAttributeDefinition attributeDefinition;
                // TryGetAttributeDefinition leaves types without this attribute unfiltered instead
                // of failing.
                if (type.TryGetAttributeDefinition("SelectedInSchemes", out attributeDefinition))
                    query.Filter.Include(attributeDefinition, _scheme);
            }

            if (_team != null)
            {
                IAttributeDefinition attributeDefinition;
                if (type.TryGetAttributeDefinition("Team", out attributeDefinition))
                    query.Filter.Include(attributeDefinition, _team);
            }
            
            // The two terms are ORed, so an asset passes if it meets either one. The asset whose
            // ID matches the current value can appear whatever the AssetState term says.
            var orTerm = query.Filter2.Or();
            orTerm.AddOperatorTerm(OpType.Equal, false, type.GetAttributeDefinition("AssetState"), AssetState.Closed);
            orTerm.AddOperatorTerm(OpType.Equal, true, type.GetAttributeDefinition("ID"), oid);

            // Order is set as the major sort, ahead of any ordering already on the query.
            query.OrderBy = query.OrderBy.MajorSort(type.GetAttributeDefinition("Order"), Order.Ascending);

            return query;
        }
    }
}
