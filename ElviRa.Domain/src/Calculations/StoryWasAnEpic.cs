using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// to handle the justification of determining if the story was an epic.
	/// </summary>
	public class StoryWasAnEpic : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Boolean; } }

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.Equal(ctx.GetExpression(_assetstate), (byte)AssetState.OldBrokenDownStory);
        }
    }
}
