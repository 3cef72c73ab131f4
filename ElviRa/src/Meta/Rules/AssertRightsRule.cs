/*
 * Base for rules needing an access-list check: CreateRightsCheck throws unless EffectiveACL has a
 * row for the member and scope whose RightsMask contains every required bit.
 */
using ElviRa.Relational;
using System;

namespace ElviRa.Meta.Rules
{
	internal abstract class AssertRightsRule : RuleBase
	{
		static public IfStatement CreateRightsCheck(Expression instigator, Expression scope, Expression rights, string message)
		{
			SimpleSelectStatement select = new SimpleSelectStatement();
			FromClause acl = select.From("EffectiveACL");
			acl.OnFieldEqual("MemberID", instigator);
			acl.OnFieldEqual("ScopeID", scope);
			select.Where(Predicate.AllBitsSet(acl["RightsMask"], rights));


			// Unlike CreatePrivilegeCheck, nothing here skips the check for a null instigator.
			return new IfStatement(
				Predicate.NotExists(select),
				new ThrowStatement(message));
		}

	}
}
