/*
 * SuspendAuthor operation for comments. Its validator is a wrapped boolean attribute named
 * CanSuspendAuthor that returns the stored value cast to bool.
 */
namespace ElviRa.Domain.Ideas.Comment
{
	public class SuspendAuthor : BaseIdeaOperationExecutor
	{
		public SuspendAuthor(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType)
		{}

		public override string ApiName
		{
			get
			{
				return "SuspendAuthor";
			}
		}

		public override IAttributeDefinition GetValidatorAttribute()
		{
			return new IdeaWrappedAttributeDefinition(MetaModel,
					AssetType, $"Can{ApiName}", AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
