/*
 * Five rules on Member assets, each turning the change being saved into predicates or statements
 * that the rule context runs, rather than checking values in C#. InternalInitialize resolves
 * privilege masks or attribute definitions from the meta model, and Process later reads them, so
 * initialization has to happen first. The business rules register prevalidations or security
 * checks wrapped in ConditionalThrow. The assignment rule sets a new attribute value and queues a
 * conditional delete of the Login row.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Verifies the changedby member has the manage members privilege or is changing their own properties</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class ManageMembersOrSelf : RuleBase, IBusinessRule 
	{
		/// <summary>
		/// Literal bitmask of the ManageMembers privilege, typed Int64 so it can be compared
		/// against the role's PrivilegesMask column.
		/// </summary>
		private Expression _requiredprivileges;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// Subquery that finds a row only when the changing member's default role has every
			// ManageMembers bit set. For example, a mask of 4 against a PrivilegesMask of 6
			// passes, while a PrivilegesMask of 2 does not.
			var predicate = new SimpleSelectStatement();
			FromClause memberQC = predicate.From("Member_Now");
			memberQC.OnFieldEqual("ID", ctx.ChangedBy);
			JoinClause roleQC = memberQC.Join("Role_Now");
			roleQC.OnFieldsEqual("ID", "DefaultRoleID");
			predicate.Where(Predicate.AllBitsSet(roleQC["PrivilegesMask"], _requiredprivileges));
			
			// Both terms must hold for the check to fire: the member being edited is someone else,
			// and the subquery finds no qualifying role. A member editing their own record is
			// therefore not blocked by this rule.
			ctx.AddPrevalidation(ConditionalThrow(Predicate.And(Predicate.NotEqual(ctx.ID, ctx.ChangedBy), 
				Predicate.NotExists(predicate))));
		}
	}

	/// <summary>A member cannot change the security scopes they may access.</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class MemberCannotEditSelfSecurity : RuleBase, IBusinessRule 
	{
		public void Process(IBusinessRuleContext ctx)
		{
            // The security check throws when the member is editing itself.
            Predicate editingSelf = Predicate.Equal(ctx.ID, ctx.ChangedBy);
            ctx.AddSecurityCheck(ConditionalThrow(editingSelf));
		}
	}

	/// <summary>A member cannot clear their own username.</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class MemberCannotClearOwnUsername : RuleBase, IBusinessRule
	{
		private IAttributeDefinition _username;

		public void Process(IBusinessRuleContext ctx)
		{
			// Fires only when the member is editing their own record and the final username is
			// null. Clearing another member's username is left to other rules.
			ctx.AddSecurityCheck(
				ConditionalThrow(Predicate.Equal(ctx.ID, ctx.ChangedBy) & ctx.Final(_username).IsNull())
				);
		}

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_username = meta.GetAttributeDefinition("Member.Username");
		}
	}

	/// <summary>Synchronizes the login down and delete states with member down or delete</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class MemberSyncLoginState : RuleBase, IAssignmentRule 
	{
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _islogindisabled;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_assetstate = meta.GetAttributeDefinition("Member.AssetState");
			_islogindisabled = meta.GetAttributeDefinition("Member.IsLoginDisabled");
		}

		public void Process(IAssignmentRuleContext ctx)
		{
			// CASE expression that defaults to false. Its single branch yields true when the final
			// AssetState is numerically at or above Closed and is not the MemberState.Collaborator
			// value, so collaborators keep their login.
			var casing = Expression.Case(false);
			casing.Add(Predicate.And(
				Predicate.GreaterOrEqual(ctx.Final(_assetstate), (byte)AssetState.Closed),
				Predicate.NotEqual(ctx.Final(_assetstate), (byte)MemberState.Collaborator)),
				true);
				
			ctx.SetNewValue(_islogindisabled, casing);

			// Removes the Login row sharing the member's ID. It is wrapped in an IfStatement on
			// the Deleted state and registered as a postvalidation, so it only takes effect for a
			// deleted member.
			var loginDelete = new DeleteStatement("Login");
			loginDelete.WhereFieldEqual("ID", ctx.ID);

			var deleteState = new IfStatement(Predicate.Equal(ctx.Final(_assetstate), (byte)AssetState.Deleted), loginDelete);

		    ctx.AddPostvalidation(deleteState);
		}
	}

	/// <summary>
	/// Ensures that Member's usernames are unique (case sensitively).
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class MemberUniqueUsername : RuleBase, IBusinessRule 
	{
		private IAttributeDefinition _username;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
            _username = meta.GetAttributeDefinition("Member.Username");
		}
		public void Process(IBusinessRuleContext ctx)
		{
            // Looks for a Login row with the final username but a different ID, so the member's
            // own login row never counts as a clash. Any match fails prevalidation.
            SimpleSelectStatement orQ = new SimpleSelectStatement();
            FromClause orT = orQ.From("Login");
            orT.OnFieldEqual("Username", ctx.Final(_username));
            orT.On(Predicate.NotEqual(orT["ID"], ctx.ID));
            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(orQ)));
        }
    }
}
