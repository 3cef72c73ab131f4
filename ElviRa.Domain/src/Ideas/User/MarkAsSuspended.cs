/*
 * Suspending a user is allowed only when the caller can manage and the user's IsSuspended is
 * false. The calculated validator names IsSuspended as the attribute it is computed from.
 */
namespace ElviRa.Domain.Ideas.User
{
	public class MarkAsSuspended : BaseIdeaOperationExecutor
	{
		public MarkAsSuspended(IdeaMetaModel metaModel, IdeaAssetType assetType):base(metaModel, assetType)
		{}

		public override string ApiName
		{
			get
			{
				return "MarkAsSuspended";
			}
		}

		public override IAttributeDefinition GetValidatorAttribute()
		{
			return new IdeaCalculatedAttributeDefinition(MetaModel, AssetType, ValidatorName, AttributeType.Boolean,
					ctx => ctx.CanManage && !((bool) ctx.Asset.GetAttributeValue("IsSuspended")), "IsSuspended");
		}
	}
}
