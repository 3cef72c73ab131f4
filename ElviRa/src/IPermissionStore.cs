/*
 * Reads a user's privileges and effective rights for one scope, or for many at once keyed by scope
 * oid. It also gets a user's role in a scope, plain or effective, and sets that role.
 */
using System.Collections.Generic;

namespace ElviRa
{
    public interface IPermissionStore
    {
        PermissionSelection GetPrivileges(Oid useroid);
        PermissionSelection GetEffectiveRights(Oid useroid, Oid scopeoid);
        Dictionary<Oid, PermissionSelection> GetEffectiveRights(Oid useroid, IEnumerable<Oid> scopeOids);
        Role GetEffectiveRole(Oid useroid, Oid scopeoid);
        Role GetRole(Oid useroid, Oid scopeoid);
        void SetRole(Oid useroid, Oid scopeoid, Role role);
    }
}
