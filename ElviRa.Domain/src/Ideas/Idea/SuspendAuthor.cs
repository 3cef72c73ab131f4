/*
 * Idea operation exposed under the API name SuspendAuthor, using the base validator.
 */
namespace ElviRa.Domain.Ideas.Idea
{
	public class SuspendAuthor : BaseIdeaOperationExecutor
	{
		public SuspendAuthor(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType)
		{ }

		public override string ApiName
		{
			get
			{
				return "SuspendAuthor";
			}
		}
	}
}
