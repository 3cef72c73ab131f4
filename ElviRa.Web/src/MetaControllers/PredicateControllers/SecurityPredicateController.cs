/*
 * Grants access in either of two cases. The first is when all needed rights are held in at least
 * one scope of the current scope context. The second is when the current privileges include some
 * of the needed privileges. Entity, ContextManager and SecurityProvider are injected before
 * Evaluate runs.
 */
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class SecurityPredicateController : IPredicateController, INeedEntity, INeedContextManager, INeedSecurityProvider
    {
        private SecurityPredicate _entity;
        private IContextManager _contextManager;
        private ISecurityProvider _securityProvider;

        public bool Evaluate()
        {
            // Null lists become empty collections. The Count > 0 guard keeps an empty rights list
            // out of the rights branch. Example: with no rights listed and privileges [A], the
            // result depends only on whether the current privileges contain A. Effective rights
            // are fetched scope by scope until one scope holds them all.
            RightsCollection neededRights = _entity.NeededRights ?? new RightsCollection();
            PrivilegesCollection neededPrivileges = _entity.NeededPrivileges ?? new PrivilegesCollection();

            // Need at least one right
            return (neededRights.Count > 0 && _contextManager.ScopeContext.Any(scopeOid => _securityProvider.GetEffectiveRights(scopeOid).HasAll(neededRights))) || _securityProvider.CurrentPrivileges.HasSome(neededPrivileges);
        }

        public IEntity Entity
        {
            set { _entity = (SecurityPredicate) value; }
        }

        public IContextManager ContextManager
        {
            set { _contextManager = value; }
        }

        public ISecurityProvider SecurityProvider
        {
            set { _securityProvider = value; }
        }
    }

}
