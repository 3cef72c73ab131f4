/*
 * Answers privilege and right questions, with rights asked per scope oid, per token, or for many
 * scopes at once. It gives effective rights and roles, sets roles, and checks a privilege by name.
 */
using System.Collections.Generic;

namespace ElviRa
{
    public interface ISecurityProvider
    {
        PermissionSelection CurrentPrivileges { get; }
        bool HasPrivilege(string privilege);
        bool HasRight(string right, Oid scopeOid);
        bool HasRight(string right, string scopeOidToken);
        Dictionary<Oid, bool> HasRight(string right, IEnumerable<Oid> scopeOids);
        PermissionSelection GetEffectiveRights(Oid scopeid);
        Role GetEffectiveRole(Oid userid, Oid scopeid);
        Role GetRole(Oid userid, Oid scopeid);
        void SetRole(Oid userid, Oid scopeid, Role role);

        void CheckPrivilege(string privilege);
    }
}
