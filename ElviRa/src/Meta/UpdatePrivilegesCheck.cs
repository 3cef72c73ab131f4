/*
 * Calculations that yield true only when the instigator's role privilege mask has every privilege
 * bit needed to update the asset type.
 */
namespace ElviRa.Meta
{
	using System;
	using System.Data;

	using ElviRa;
	using ElviRa.Data;
	using ElviRa.Relational;

	internal class UpdatePrivilegesCheck : SecurityCalculation
	{
		public override Expression GetExpression (ICalculationContext ctx)
		{
			// No join is needed when the type's HasTypes is false, it has a zero privilege mask
			// and it has no secure-via relation, so the result is the constant one.
			if (! _assettype.HasTypes && _assettype.UpdatePrivileges.Mask == 0 && _assettype.SecureViaRelation == null )
			{
				return Expression.One();
			}
			
			JoinClause role = JoinRole ( ctx.Instigator, ctx.Select, ctx.Map, ctx.Generate );

			Expression privs = Expression.IfNull( role["PrivilegesMask"], Expression.Zero() );

			Expression opriv;
			ctx.GetNeededRightsAndPrivileges ( _assettype, out opriv );

			return Predicate.AllBitsSet( privs, opriv );
		}
	}

	internal class SecuredViaRelationUpdatePrivilegesCheck : UpdatePrivilegesCheck
	{
		public override Expression GetExpression(ICalculationContext ctx)
		{
			// When view permissions govern updates, this variant always passes without a privilege
			// check.
			if ( _assettype.UseViewPermissionsForUpdate )
			{
				return Expression.One();
			}

			return base.GetExpression ( ctx );
		}
	}
}
