/*
 * Reads and writes member role assignments per scope, and turns stored bitmasks into permission
 * selections. Privileges come from the mask of the member's default role. Effective rights and
 * role for one scope are read through output parameters and cached; for a list of scopes they are
 * read in one uncached query. Privileges and single-scope settings share one Hashtable cache, and
 * this class only ever adds to it. SetRole sends one batch: a guard against removing protected
 * members, a delete, an optional insert and a call that regenerates the effective ACL.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain
{
    public class SecurityModel : IPermissionStore
    {
        /// <summary>
        /// Role ID zero stands for "no access" in the protected-member guard, where current and
        /// parent roles are compared against it.
        /// </summary>
        private static readonly Expression NoAccessRoleID = Expression.Zero();

        private readonly NamedBitCollection _privilegesbits;
        private readonly NamedBitCollection _rightsbits;
        private readonly IDataStore _store;
        private readonly IAssetType _roletype;
        private readonly IAssetType _scopetype;
        /// <summary>
        /// Holds two kinds of key: an Oid for privileges and an anonymous {useroid, scopeoid}
        /// object for effective settings. Anonymous types compare by type and member values, so the
        /// two kinds never collide. The Hashtable indexer returns null for a missing key, and the
        /// callers treat that null as "not loaded yet".
        /// </summary>
        private readonly IDictionary _cache = new Hashtable();
        
        public SecurityModel(IMetaModel meta, IDataStore store)
        {
            _privilegesbits = meta.AllPrivileges;
            _rightsbits = meta.AllRights;
            _store = store;
            _roletype = meta.GetAssetType("Role");
            _scopetype = meta.GetAssetType("Scope");
        }

        /// <summary>
        /// Loads the user's privilege mask once, then records every named privilege bit as Grant or
        /// Deny. Later calls for an equal Oid return the cached selection.
        /// </summary>
        public PermissionSelection GetPrivileges(Oid useroid)
        {
            var selection = (PermissionSelection)_cache[useroid];
            if (selection == null)
            {
                var privs = GetUserPrivileges(useroid.Key);
                selection = new PermissionSelection();
                foreach (NamedBit privilege in _privilegesbits)
                {
                    // For example, mask 5 with bits whose masks are 1, 2 and 4 gives Grant, Deny,
                    // Grant.
                    selection[privilege] = (privs & privilege.Mask) != 0 ? PermissionState.Grant : PermissionState.Deny;
                }
                _cache[useroid] = selection;
            }
            return selection;
        }

        public PermissionSelection GetEffectiveRights(Oid useroid, Oid scopeoid)
        {
            return GetEffectiveSettings(useroid, scopeoid).Rights;
        }

        /// <summary>
        /// Uses no cache. A scope with no EffectiveACL row for the user is left out of the returned
        /// dictionary rather than mapped to an empty selection.
        /// </summary>
        public Dictionary<Oid, PermissionSelection> GetEffectiveRights(Oid useroid, IEnumerable<Oid> scopeOids)
        {
            return GetEffectiveSettings(useroid, scopeOids).ToDictionary(pair => pair.Key, pair => pair.Value.Rights);
        }

        public Role GetEffectiveRole(Oid useroid, Oid scopeoid)
        {
            return GetEffectiveSettings(useroid, scopeoid).Role;
        }

        /// <summary>
        /// Reads the role stored directly in ScopeMemberACL, and its Owner column. GetEffectiveRole
        /// instead reads the effective role and derives ownership from the OwnAssets right.
        /// </summary>
        public Role GetRole(Oid useroid, Oid scopeoid)
        {
            object roleid, owner;
            GetActualRole(useroid.Key, scopeoid.Key, out roleid, out owner);
            return MakeRole(roleid, owner);
        }

        public void SetRole(Oid useroid, Oid scopeoid, Role role)
        {
            SetRole(useroid.Key, scopeoid.Key, role.RoleID.Key, role.Owner);
        }

        /// <summary>
        /// A DB.Null role ID gives Role.Null. Otherwise the ID is cast to int and owner must be a
        /// bool.
        /// </summary>
        private Role MakeRole(object roleid, object owner)
        {
            if (roleid != DB.Null)
            {
                return new Role(new Oid(_roletype, (int)roleid), (bool)owner);
            }
            return Role.Null;
        }
        
        /// <summary>
        /// Joins Member_Now to Role_Now through the member's DefaultRoleID and assigns that role's
        /// PrivilegesMask to an output parameter. The cast to long at the end expects that a value
        /// was assigned.
        /// </summary>
        private long GetUserPrivileges(object userid)
        {
            var batch = new Batch();
            var paramuser = batch.InputParameter("userid", DbType.Int32, userid);
            var privs = batch.OutputParameter("privileges", DbType.Int64);

            var select = new SimpleSelectStatement();
            var fromMember = select.From("Member_Now");
            fromMember.OnFieldEqual("ID", paramuser);
            var joinRole = fromMember.Join("Role_Now");
            joinRole.OnFieldsEqual("ID", "DefaultRoleID");
            select.Assign(privs, joinRole["PrivilegesMask"]);
            
            batch.Statements.Add(select);
            _store.Execute(batch);
            return (long)privs.Value;
        }

        /// <summary>
        /// An immutable pair of role and rights, built once per member and scope.
        /// </summary>
        private class EffectiveSettings
        {
            public readonly Role Role;
            public readonly PermissionSelection Rights;

            public EffectiveSettings(Role role, PermissionSelection rights)
            {
                Role = role;
                Rights = rights;
            }
        }

        private EffectiveSettings GetEffectiveSettings(Oid useroid, Oid scopeoid)
        {
            // The anonymous type gives value equality, so later calls with equal Oids find the
            // same cache entry.
            var key = new {useroid, scopeoid};
            var settings = (EffectiveSettings)_cache[key];
            if (settings == null)
            {
                object roleid, rights;
                GetEffectiveACL(useroid.Key, scopeoid.Key, out roleid, out rights);
                var selection = new PermissionSelection();
                // With no rights mask the selection stays empty instead of listing every right as
                // Deny.
                if (rights != DB.Null)
                {
                    var mask = (long)rights;
                    foreach (NamedBit right in _rightsbits)
                    {
                        selection[right] = (mask & right.Mask) != 0 ? PermissionState.Grant : PermissionState.Deny;
                    }
                }
                // The owner flag comes from the OwnAssets right in the effective mask, not from
                // the stored Owner column.
                settings = new EffectiveSettings(MakeRole(roleid, selection.Has("OwnAssets")), selection);
                _cache[key] = settings;
            }
            return settings;
        }

        /// <summary>
        /// Turns the distinct scope keys into Int32 literals for an IN list, so a repeated scope
        /// appears only once.
        /// </summary>
        private static ListExpression ExpressionOf(IEnumerable<Oid> scopeOids)
        {
            var expression = Expression.List();
            foreach (var scopeId in scopeOids.Select(x=>x.Key).Distinct())
            {
                expression.Add(Expression.Literal(scopeId, DbType.Int32));
            }
            return expression;
        }

        /// <summary>
        /// Runs a single query filtered by IN over the scopes. It builds each result the same way
        /// as the single-scope overload, but keys it by an Oid made from the returned ScopeID.
        /// </summary>
        private Dictionary<Oid, EffectiveSettings> GetEffectiveSettings(Oid userid, IEnumerable<Oid> scopeOids)
        {
            var batch = new Batch();
            var paramuserid = batch.InputParameter("userid", DbType.Int32, userid.Key);

            var select = new SimpleSelectStatement();
            var fromEffectiveAcl = select.From("EffectiveACL", "GetEffectiveACL");
            fromEffectiveAcl.OnFieldEqual("MemberID", paramuserid);
            select.Where(Predicate.In(fromEffectiveAcl["ScopeID"], ExpressionOf(scopeOids)));
            var selectedScope = select.Select(fromEffectiveAcl["ScopeID"]);
            var selectedRole = select.Select(fromEffectiveAcl["RoleID"]);
            var selectedRights = select.Select(fromEffectiveAcl["RightsMask"]);
            batch.Statements.Add(select);
            _store.Execute(batch);
            
            // ToDictionary throws if the query returns the same ScopeID twice.
            var temp = select.Result.Rows.Cast<DataRow>().ToDictionary(
                row => new Oid(_scopetype, (int) row[selectedScope.Index]),
                row =>
                    {
                        var selection = new PermissionSelection();
                        var rights = row[selectedRights.Index];
                        if (rights != DB.Null)
                        {
                            var mask = (long) rights;
                            foreach (NamedBit right in _rightsbits)
                            {
                                selection[right] = (mask & right.Mask) != 0 ? PermissionState.Grant : PermissionState.Deny;
                            }
                        }
                        return new EffectiveSettings(MakeRole(row[selectedRole.Index], selection.Has("OwnAssets")), selection);
                    }
                );
            return temp;
        }

        /// <summary>
        /// Returns the raw output values. Callers compare them with DB.Null before converting them.
        /// </summary>
        private void GetEffectiveACL(object userid, object scopeid, out object roleid, out object rights)
        {
            var batch = new Batch();
            var paramuserid = batch.InputParameter("userid", DbType.Int32, userid);
            var paramscopeid = batch.InputParameter("scopeid", DbType.Int32, scopeid);
            var paramroleid = batch.OutputParameter("roleid", DbType.Int32);
            var paramrights = batch.OutputParameter("rights", DbType.Int64);

            var select = new SimpleSelectStatement();
            var fromEffectiveAcl = select.From("EffectiveACL", "GetEffectiveACL");
            fromEffectiveAcl.OnFieldEqual("MemberID", paramuserid);
            fromEffectiveAcl.OnFieldEqual("ScopeID", paramscopeid);
            select.Assign(paramroleid, fromEffectiveAcl["RoleID"]);
            select.Assign(paramrights, fromEffectiveAcl["RightsMask"]);

            batch.Statements.Add(select);
            _store.Execute(batch);
            roleid = paramroleid.Value;
            rights = paramrights.Value;
        }

        /// <summary>
        /// Reads the directly assigned role and owner flag, not the effective ones.
        /// </summary>
        private void GetActualRole(object userid, object scopeid, out object roleid, out object owner)
        {
            var batch = new Batch();
            var paramuserid = batch.InputParameter("userid", DbType.Int32, userid);
            var paramscopeid = batch.InputParameter("scopeid", DbType.Int32, scopeid);
            var paramroleid = batch.OutputParameter("roleid", DbType.Int32);
            var paramowner = batch.OutputParameter("owner", DbType.Boolean);

            var select = new SimpleSelectStatement();
            var fromScopeMemberAcl = select.From("ScopeMemberACL");
            fromScopeMemberAcl.OnFieldEqual("MemberID", paramuserid);
            fromScopeMemberAcl.OnFieldEqual("ScopeID", paramscopeid);
            select.Assign(paramroleid, fromScopeMemberAcl["RoleID"]);
            select.Assign(paramowner, fromScopeMemberAcl["Owner"]);

            batch.Statements.Add(select);
            _store.Execute(batch);

            roleid = paramroleid.Value;
            owner = paramowner.Value;
        }

        /// <summary>
        /// Builds a server-side check that runs inside the SetRole batch before the delete, so a
        /// throw stops the change. The "as int?" maps DB.Null to null and a boxed int to its value.
        /// Any other role value gets no check.
        /// </summary>
        private static Statement DenyRemovingProtectedMemberFromScope(Expression memberId, Expression scopeId, object newRoleId)
        {
            var newRole = newRoleId as int?;
            var memberIsProtected = GetMemberIsProtectedValue(memberId);

            // When removing a protected member from a scope,
            // deny if they currently have any role assigned to this scope.
            if (newRole == 0)
            {
                // IfNull maps a missing assignment to 1. For example, no row gives 1 ≠ 0, so a
                // protected member is denied; an existing row with role 0 is allowed.
                var currentScopeRoleAssignment = GetCurrentScopeAssignedRole(scopeId, memberId);
                var hasAcl = Predicate.NotEqual(Expression.IfNull(currentScopeRoleAssignment, Expression.One()), NoAccessRoleID);
                return new IfStatement(
                    memberIsProtected & hasAcl,
                    new ThrowStatement("Violation'Security'DenyRemovingProtectedMembersFromScope"));
            }

            if (newRole == null)
            {
                // Clearing an assignment is denied only when the member's current effective role
                // is nonzero and the parent scope gives no role. For example, current role 5 and
                // no parent row gives IfNull 0 = 0, so it throws; a parent role of 5 lets the
                // change through.
                var currentScopeRole = GetCurrentScopeEffectiveRole(scopeId, memberId);
                var currentRoleHasValue = Predicate.NotEqual(currentScopeRole, NoAccessRoleID);
                var parentScopeEffectiveRole = GetParentScopeEffectiveRole(scopeId, memberId);
                var parentRoleHasNoValue = Predicate.Equal(Expression.IfNull(parentScopeEffectiveRole, NoAccessRoleID), Expression.Zero());
                return new IfStatement(
                    memberIsProtected & currentRoleHasValue & parentRoleHasNoValue,
                    new ThrowStatement("Violation'Security'DenyRemovingProtectedMembersFromScope"));
            }

            return Statement.Nop;
        }

        /// <summary>
        /// Reads the member's IsProtected column as a scalar subquery, so it can be combined with
        /// the other conditions.
        /// </summary>
        private static Predicate GetMemberIsProtectedValue(Expression memberId)
        {
            var selectMemberIsProtected = new SimpleSelectStatement("Member_Now");
            selectMemberIsProtected.Select(selectMemberIsProtected["IsProtected"]);
            selectMemberIsProtected.WhereEqual(selectMemberIsProtected["ID"], memberId);
            return Expression.Subquery(selectMemberIsProtected);
        }

        /// <summary>
        /// Selects the member's EffectiveACL role for the scope named as ParentID of the scope with
        /// the given ID.
        /// </summary>
        private static Expression GetParentScopeEffectiveRole(Expression scopeId, Expression memberId)
        {
            var effectiveAcl = new SimpleSelectStatement();
            var fromEffectiveAcl = effectiveAcl.From("EffectiveACL");
            fromEffectiveAcl.OnFieldEqual("MemberID", memberId);
            var joinScope = fromEffectiveAcl.Join("Scope_Now");
            joinScope.OnFieldsEqual("ParentID", "ScopeID");
            joinScope.OnFieldEqual("ID", scopeId);
            effectiveAcl.Select(fromEffectiveAcl["RoleID"]);
            return Expression.Subquery(effectiveAcl);
        }

        private static Expression GetCurrentScopeEffectiveRole(Expression scopeId, Expression memberId)
        {
            var effectiveAcl = new SimpleSelectStatement("EffectiveACL");
            effectiveAcl.WhereEqual(effectiveAcl["MemberID"], memberId);
            effectiveAcl.WhereEqual(effectiveAcl["ScopeID"], scopeId);
            effectiveAcl.Select(effectiveAcl["RoleID"]);
            return Expression.Subquery(effectiveAcl);
        }

        private static Expression GetCurrentScopeAssignedRole(Expression scopeId, Expression memberId)
        {
            var scopeMemberAcl = new SimpleSelectStatement("ScopeMemberACL");
            scopeMemberAcl.WhereEqual(scopeMemberAcl["MemberID"], memberId);
            scopeMemberAcl.WhereEqual(scopeMemberAcl["ScopeID"], scopeId);
            scopeMemberAcl.Select(scopeMemberAcl["RoleID"]);
            return Expression.Subquery(scopeMemberAcl);
        }

        /// <summary>
        /// The steps run in one batch in this order: the guard, then the delete, then the insert,
        /// then the regeneration. The delete before the insert replaces any earlier assignment, and
        /// a DB.Null role ID only removes it. Cached privileges and effective settings are not
        /// touched.
        /// </summary>
        private void SetRole(object userid, object scopeid, object roleid, object owner)
        {
            var batch = new Batch();
            var paramuserid = batch.InputParameter("userid", DbType.Int32, userid);
            var paramscopeid = batch.InputParameter("scopeid", DbType.Int32, scopeid);

            batch.Statements.Add(DenyRemovingProtectedMemberFromScope(paramuserid, paramscopeid, roleid));

            var delete = new DeleteStatement("ScopeMemberACL");
            delete.WhereFieldEqual("MemberID", paramuserid);
            delete.WhereFieldEqual("ScopeID", paramscopeid);
            batch.Statements.Add(delete);

            if (roleid != DB.Null)
            {
                // The role and owner parameters are declared only when a row is inserted.
                var paramroleid = batch.InputParameter("roleid", DbType.Int32, roleid);
                var paramowner = batch.InputParameter("owner", DbType.Boolean, owner);

                var insert = new InsertStatement("ScopeMemberACL");
                insert.Insert("MemberID", paramuserid);
                insert.Insert("ScopeID", paramscopeid);
                insert.Insert("RoleID", paramroleid);
                insert.Insert("Owner", paramowner);
                batch.Statements.Add(insert);
            }

            // Rebuilds the effective ACL for this scope and user, passing the scope first and then
            // the user, after the assignment has changed.
            var generate = new ProcedureStatement("Security_GenerateEffectiveACL");
            generate.Parameter(paramscopeid);
            generate.Parameter(paramuserid);
            batch.Statements.Add(generate);
            _store.Execute(batch);
        }
    }
}
