/*
 * Computes whether a member record is read-only for the current user by combining a privilege
 * check on the user's default role with a state rule. Initialize caches the ManageMembers mask and
 * two attribute definitions, which GetExpression then uses to build the predicate.
 */
using System;
using System.Data;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// Read-only when the member is another user and the current user lacks ManageMembers, or when
	/// state is 192 or above but not 209.
	/// </summary>
	public class MemberIsReadOnly : IAttributeCalculation {
		private Expression _requiredprivileges;
		private IAttributeDefinition _id;
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// The mask becomes a 64-bit literal so that AllBitsSet can test it against the role's
			// PrivilegesMask column.
			_requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);
			_id = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetIDAttribute);
			_assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
		}

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			var subselect = new SimpleSelectStatement();
			var memberRole = subselect.From("Member_Now");
			memberRole.OnFieldEqual(ModelBaseAssetDetails.AssetIDAttribute, ctx.Instigator);
			var userRole = memberRole.Join("Role_Now");
			userRole.OnFieldsEqual(ModelBaseAssetDetails.AssetIDAttribute, "DefaultRoleID");
			subselect.Where(Predicate.AllBitsSet(userRole["PrivilegesMask"], _requiredprivileges));

			// State 209 stays editable, matching the deletable rule that also admits 209.
			var assetstate = ctx.GetExpression(_assetstate);
			// Either branch alone makes the member read-only. A user looking at their own record
			// skips the privilege test, but a dead state other than Collaborator still locks even
			// their own record.
			return Predicate.Or(
				Predicate.And(Predicate.NotEqual(ctx.Instigator, ctx.GetExpression(_id)), Predicate.NotExists(subselect)),
				Predicate.And(Predicate.GreaterOrEqual(assetstate, (Expression)(byte)AssetState.Dead), Predicate.NotEqual(assetstate, (Expression)(byte)MemberState.Collaborator))
			);
		}
	}
}
