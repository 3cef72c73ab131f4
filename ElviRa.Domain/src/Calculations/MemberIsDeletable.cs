/*
 * Decides whether the requesting user may delete a member. Three conditions must all hold: the
 * target is someone other than the instigator, and the instigator's default role carries every
 * ManageMembers privilege bit. The target's state must also be below Closed or equal to
 * MemberState.Collaborator. The privilege test is an EXISTS subquery over Member_Now joined to
 * Role_Now.
 */
using System;
using System.Data;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class MemberIsDeletable : IAttributeCalculation {
		#region Implementation of IAttributeCalculation
		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		private Expression _requiredprivileges;
		private IAttributeDefinition _id;
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// The privilege mask becomes an Int64 literal so it can be bit-compared with the
			// role's PrivilegesMask column.
			_requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);

			_id = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetIDAttribute);
			_assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
		}

		public Expression GetExpression(ICalculationContext ctx) {
			var subselect = new SimpleSelectStatement();
			var memberRole = subselect.From("Member_Now");
			// Restricts Member_Now to the row of the instigating user.
			memberRole.OnFieldEqual(ModelBaseAssetDetails.AssetIDAttribute, ctx.Instigator);
			var userRole = memberRole.Join("Role_Now");
			// Joins the Role_Now row whose ID matches the member's DefaultRoleID.
			userRole.OnFieldsEqual(ModelBaseAssetDetails.AssetIDAttribute, "DefaultRoleID");
			// Every required bit must be set; for example, a role mask of 1110 against a required
			// 0110 passes, while 0100 fails.
			subselect.Where(Predicate.AllBitsSet(userRole["PrivilegesMask"], _requiredprivileges));

			// The first clause keeps a user from deleting their own member record.
			return Predicate.And(
			Predicate.NotEqual(ctx.Instigator, ctx.GetExpression(_id)),
			Predicate.Exists(subselect),
			Predicate.Or(
			Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed),
			Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)MemberState.Collaborator)));
			
		}

		#endregion
	}
}
