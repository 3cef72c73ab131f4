/*
 * Tries several resolvers in order and returns the attribute value from the first one that holds a
 * selected asset. Resolver reads a shared index, so inherited calls work against whichever
 * resolver it points to. After LoadValue it stays on the resolver that supplied the value, or it
 * returns to the first when every resolver yields "-".
 */
namespace ElviRa.Web.Filters.Applicators {
    public class FallbackAttributeValueApplicator : AttributeValueApplicator {
        private readonly IFilterResolver[] _resolvers;
        private int _currentResolverIndex;
        public FallbackAttributeValueApplicator(IFilterResolver[] resolvers, IFilterModifier modifier,
                                                string attributeToken)
            : base(resolvers[0], modifier, attributeToken) {
            _resolvers = resolvers;
            _currentResolverIndex = 0;
        }

        public override string LoadValue() {
            _currentResolverIndex = 0;
            while (_currentResolverIndex<_resolvers.Length) {
                var value = base.LoadValue();
                if (value != "-") {
                    return value;
                }
                _currentResolverIndex++;
            }
            _currentResolverIndex = 0;
            return "-";
        }

        public override IFilterResolver Resolver {
            get { return _resolvers[_currentResolverIndex]; }
        }
    }
}
