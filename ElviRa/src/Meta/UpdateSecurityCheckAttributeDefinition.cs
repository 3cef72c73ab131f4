/*
 * A synthetic attribute whose calculation is the update security check chosen from the asset
 * type's security setup; derived asset types get a check chosen for themselves.
 */
namespace ElviRa.Meta
{
	using ElviRa;

	internal sealed class UpdateSecurityCheckAttributeDefinition : SyntheticAttributeDefinition
	{
		/// <summary>
		/// Judges the secure-via target when there is one, otherwise the type itself. It picks the
		/// rights-and-privileges check when that type has a security scope relation and either its
		/// HasTypes is true or view permissions are not used for update while its update rights
		/// mask is nonzero; otherwise only privileges are checked.
		/// </summary>
		static IAttributeCalculation CheckCalculation ( AssetType assettype )
		{
			IAttributeCalculation iac;

			IAttributeDefinition secured_via = assettype.SecureViaRelation;

			if (secured_via != null)
			{
				IAssetType secured_via_type = secured_via.RelatedAssetType;
		
				if (secured_via_type.SecurityScopeRelation != null && ( secured_via_type.HasTypes || ( ( ! assettype.UseViewPermissionsForUpdate ) && secured_via_type.UpdateRights.Mask != 0 ) ) )
				{
					iac = new SecuredViaRelationUpdateRightsAndPrivilegesCheck ();
				}
				else
				{
					iac = new SecuredViaRelationUpdatePrivilegesCheck ();
				}
			}
			else
			{
				if (assettype.SecurityScopeRelation != null && (assettype.HasTypes || ((! assettype.UseViewPermissionsForUpdate ) && assettype.UpdateRights.Mask != 0)))
				{
					iac = new UpdateRightsAndPrivilegesCheck ();
				}
				else
				{
					iac = new UpdatePrivilegesCheck ();
				}
			}

			iac.Initialize( null, assettype, null );

			return iac;
		}

		public UpdateSecurityCheckAttributeDefinition(
			string name, AssetType assettype, bool isbasic )
			: base( name, assettype, CheckCalculation( assettype ), isbasic )
		{
		}

		/// <summary>
		/// The base constructor copies basedef's calculation, so the check is chosen again for this
		/// asset type, with a null new base.
		/// </summary>
		public UpdateSecurityCheckAttributeDefinition( AssetType assettype, UpdateSecurityCheckAttributeDefinition basedef ) :
			base ( assettype, basedef )
		{
			OverrideCalculation( CheckCalculation( assettype ), null );
		}
	}
}
