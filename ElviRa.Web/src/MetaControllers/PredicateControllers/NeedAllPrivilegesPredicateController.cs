/*
 * True when the current user's privileges include every privilege listed on the
 * NeedAllPrivilegesPredicate entity. Entity and SecurityProvider must be injected before Evaluate
 * runs.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class NeedAllPrivilegesPredicateController : IPredicateController, INeedEntity, INeedSecurityProvider
    {
        private NeedAllPrivilegesPredicate _entity;
        private ISecurityProvider _securityProvider;

        public bool Evaluate()
        {
            // A null NeededPrivileges list is replaced with an empty collection. HasAll is
            // therefore always given a collection rather than null.
            PrivilegesCollection neededPrivileges = _entity.NeededPrivileges ?? new PrivilegesCollection();
            return _securityProvider.CurrentPrivileges.HasAll(neededPrivileges);
        }

        public IEntity Entity
        {
            set { _entity = (NeedAllPrivilegesPredicate) value; }
        }

        public ISecurityProvider SecurityProvider
        {
            set { _securityProvider = value; }
        }
    }
}
