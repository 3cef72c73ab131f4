/*
 * Extends the personal-config resolver so LoadValue first looks for a pending value in the request
 * entity space. That value is stored under a key that the filter meta's key generator derives from
 * the resolver name, and without one the stored config entry is loaded. HasPending reports whether
 * that pending entry exists. The request entity space arrives by property injection and must be
 * set before LoadValue or HasPending is called.
 */
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Profile;
using ElviRa.Web.Controllers;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Filters.Resolvers
{
    public class PendingConfigValueResolver : ConfigValueResolver, INeedRequestEntitySpace
    {
        private readonly IFilterMeta _filterMeta;
        private readonly string _namespace;

        private readonly IResolverKeyGenerator _resolverKeyGenerator;

        private IEntitySpace _requestEntitySpace;

        public IEntitySpace RequestEntitySpace
        {
            set { _requestEntitySpace = value; }
        }

        public PendingConfigValueResolver(IFilterMeta filterMeta, string @namespace, string valueName, string defaultValue, bool allowReset = true)
            : base(filterMeta, @namespace, valueName, defaultValue, allowReset)
        {
            _resolverKeyGenerator = filterMeta.ResolverKeyGenerator;
            _filterMeta = filterMeta;
            _namespace = @namespace;
            // Joins the same namespace and value name as the base constructor, so the key is built
            // from the identical Name.
            Name = string.Join("/", @namespace, valueName);
        }

        private IDictionary<string, string> ExistingConfig
        {
            get
            {
                return _configRepository.RetrievePersonal<Dictionary<string, string>>((int)_contextManager.MemberContext.Key, _namespace, _filterMeta.Context) ?? new Dictionary<string, string>();
            }
        }

        protected PendingConfigValueResolver(IProfile myProfile, string name, IFilterMeta filterMeta, string defaultValue)
            : this(filterMeta, name.Remove(name.LastIndexOf('/')), myProfile.Name, defaultValue)
        {
        }

        /// <summary>
        /// Passes a null default, so a missing entry loads as null, HasChanged always reports true,
        /// and saving null resets.
        /// </summary>
        public PendingConfigValueResolver(IProfile myProfile, string name, IFilterMeta filterMeta)
            : this(myProfile, name, filterMeta, null)
        { }

        public override string LoadValue()
        {
            string resolverKey = _resolverKeyGenerator.ToKey(Name);
            return _requestEntitySpace.Exists<PendingFilter>(resolverKey)
                        ? _requestEntitySpace.Get<PendingFilter>(resolverKey).Value
                        : LoadCurrentValue();
        }

        public override bool HasPending()
        {
            return _requestEntitySpace.Exists<PendingFilter>(_resolverKeyGenerator.ToKey(Name));
        }
    }
}
