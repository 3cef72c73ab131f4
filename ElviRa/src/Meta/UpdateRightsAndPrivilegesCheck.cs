/*
 * Calculations that check both sides of update security: the role's privilege mask must hold every
 * needed privilege bit, and the effective ACL rights mask must hold every needed rights bit. A
 * missing mask counts as zero, so anything needed then fails. The needed masks come from the
 * context's GetNeededRightsAndPrivileges.
 */
namespace ElviRa.Meta
{
	using System;
	using System.Data;

	using ElviRa;
	using ElviRa.Data;
	using ElviRa.Relational;

	internal class UpdateRightsAndPrivilegesCheck : SecurityCalculation
	{
		public override Expression GetExpression (ICalculationContext ctx)
		{
			JoinClause role = JoinRole ( ctx.Instigator, ctx.Select, ctx.Map, ctx.Generate );

			Expression privs = Expression.IfNull( role["PrivilegesMask"], Expression.Zero() );

			FromClause joined_acl = ctx.GetEffectiveACL ( _assettype );

			Expression rights = Expression.IfNull( joined_acl["RightsMask"], Expression.Zero() );

			Expression opriv;
			Expression orights = ctx.GetNeededRightsAndPrivileges ( _assettype, out opriv );

			return Predicate.And ( 
				Predicate.AllBitsSet( privs, opriv ),
				Predicate.AllBitsSet( rights, orights ) 
				);
		}
	}

	internal class SecuredViaRelationUpdateRightsAndPrivilegesCheck : UpdateRightsAndPrivilegesCheck
	{
		public override Expression GetExpression(ICalculationContext ctx)
		{
			// When view permissions govern updates, only the ACL rights are checked. The needed
			// privileges are fetched but not used, and the role is never joined.
			if ( _assettype.UseViewPermissionsForUpdate )
			{
				FromClause joined_acl = ctx.GetEffectiveACL ( _assettype );

				Expression rights = Expression.IfNull ( joined_acl[ "RightsMask" ], Expression.Zero() );

				Expression opriv;
				Expression orights = ctx.GetNeededRightsAndPrivileges ( _assettype, out opriv );

				return Predicate.AllBitsSet( rights, orights);				
			}

			return base.GetExpression ( ctx );
		}
	}
}
