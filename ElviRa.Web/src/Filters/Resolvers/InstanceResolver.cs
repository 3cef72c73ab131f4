/*
 * Filter resolver that keeps its value in a FilterResolverInstance stored in a FilterMetaContext.
 * When loading, a request-scoped PendingFilter under the same key takes priority. The context is
 * built lazily on first use from the user entity space, so UserEntitySpace must be set before any
 * method touches the stored instance. New instances start at "-", and HasChanged treats "-" as
 * unchanged. Resetting deletes the instance, so later loads fall back to the configured default.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Filters.Resolvers
{
    public class InstanceResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver, INeedRequestEntitySpace, INeedUserEntitySpace
    {
        private readonly IResolverKeyGenerator _resolverKeyGenerator;
        private readonly string _name;
        private readonly string _defaultValue;
        /// <summary>
        /// Not thread-safe (isThreadSafe is false). The lambda reads _userEntitySpace at first
        /// access, not at construction.
        /// </summary>
        private readonly Lazy<FilterMetaContext> _filterMetaContext;

        private IEntitySpace _requestentityspace;
        private IEntitySpace _userEntitySpace;

        public InstanceResolver(IFilterMeta filterMeta, Configuration configuration)
        {
            _resolverKeyGenerator = filterMeta.ResolverKeyGenerator;
            _name = configuration.Name;
            _defaultValue = configuration.DefaultValue;
            _filterMetaContext = new Lazy<FilterMetaContext>(
                () => new FilterMetaContext(_userEntitySpace.Get<IFilterResolverContainer>(_resolverKeyGenerator.Context), _resolverKeyGenerator) { UserEntitySpace = _userEntitySpace }, false);
        }

        public class Configuration
        {
            public string Name { get; set; }
            public string DefaultValue { get; set; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsRemovable
        {
            get { return true; }
        }

        private FilterMetaContext FilterMetaContext
        {
            get { return _filterMetaContext.Value; }
        }

        public IEntitySpace RequestEntitySpace
        {
            set { _requestentityspace = value; }
        }

        public IEntitySpace UserEntitySpace
        {
            set { _userEntitySpace = value; }
        }

        /// <summary>
        /// Used only by SaveValue, so a save creates the instance when none exists yet.
        /// </summary>
        private FilterResolverInstance FindOrCreateFilter()
        {
            return FindFilter() ?? CreateFilter();
        }

        private FilterResolverInstance FindFilter()
        {
            return FilterMetaContext.Get(Name);
        }
        private FilterResolverInstance CreateFilter()
        {
            // A new instance gets the resolver's name and starts at "-", the value HasChanged
            // treats as unchanged.
            var filterResolverInstance = FilterMetaContext.New(Name);
            filterResolverInstance.Name = Name;
            filterResolverInstance.Value = "-";
            return filterResolverInstance;
        }

        private void DeleteFilter()
        {
            var filterResolverInstance = FindFilter();
            if (filterResolverInstance != null)
            {
                FilterMetaContext.Delete(filterResolverInstance);
            }
        }

        public string LoadValue()
        {
            // The pending key is built from the same name that HasPending uses. When a pending
            // entry exists, its value is returned even if it is null.
            var pendingFilterKey = _resolverKeyGenerator.ToKey(_name); 
            if (_requestentityspace.Exists<PendingFilter>(pendingFilterKey))
            {
                return _requestentityspace.Get<PendingFilter>(pendingFilterKey).Value;
            }

            return LoadCurrentValue();
        }

        public string LoadDefaultValue()
        {
            return _defaultValue;
        }

        public string LoadCurrentValue()
        {
            var filterResolverInstance = FindFilter();
            if (filterResolverInstance != null)
            {
                return filterResolverInstance.Value;
            }

            // With no stored instance, the configured default is returned.
            return LoadDefaultValue();
        }

        public void SaveValue(string value)
        {
            FilterResolverInstance filterResolverInstance = FindOrCreateFilter();
            // The else branch throws only when CreateFilter returns null.
            if (filterResolverInstance != null)
            {
                filterResolverInstance.Value = value;
            }
            else
            {
                throw new InvalidOperationException("Cannot save a value to Instance Resolver without a valid FilterInstance - " + Name);
            }
        }

        public void ResetValue()
        {
            DeleteFilter();
        }

        public bool HasChanged()
        {
            FilterResolverInstance filterResolverInstance = FindFilter();
            // A stored instance counts as changed only if its value is not "-". For example,
            // saving "-" reports no change.
            return filterResolverInstance != null && filterResolverInstance.Value != "-";
        }

        public bool HasPending()
        {
            return _requestentityspace.Exists<PendingFilter>(_resolverKeyGenerator.ToKey(_name));
        }
    }
}
