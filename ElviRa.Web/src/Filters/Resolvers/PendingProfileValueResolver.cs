/*
 * Extends ProfileValueResolver so LoadValue returns a pending value from the request entity space
 * when one is stored under this resolver's key, and the base value otherwise; HasPending reports
 * whether that entry exists. The key is computed once in the constructor from the filter meta's
 * key generator and the configuration or profile name.
 */
using ElviRa.EntityStorage;
using ElviRa.Profile;
using ElviRa.Web.Controllers;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Filters.Resolvers
{
    public class PendingProfileValueResolver : ProfileValueResolver, INeedRequestEntitySpace
    {
        private IEntitySpace _requestentityspace;
        private readonly string _key;

        public PendingProfileValueResolver(IFilterMeta filterMeta, IConfiguration configuration)
            : base(configuration)
        {
            _key = filterMeta.ResolverKeyGenerator.ToKey(configuration.Name);
        }

        public PendingProfileValueResolver(IProfile myProfile, string name, IFilterMeta filterMeta)
            : base(myProfile, name)
        {
            _key = filterMeta.ResolverKeyGenerator.ToKey(name);
        }

        #region INeedRequestEntitySpace Members

        /// <summary>
        /// Must be set before LoadValue or HasPending, which both read it.
        /// </summary>
        public IEntitySpace RequestEntitySpace { set { _requestentityspace = value; } }

        #endregion

        protected string ResolverKey
        {
            get { return _key; }
        }

        public override string LoadValue()
        {
            return _requestentityspace.Exists<PendingFilter>(_key)
                        ? _requestentityspace.Get<PendingFilter>(_key).Value
                        : base.LoadValue();
        }

        public override bool HasPending()
        {
            return _requestentityspace.Exists<PendingFilter>(_key);
        }
    }
}
