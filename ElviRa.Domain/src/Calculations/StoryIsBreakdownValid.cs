/*
 * True only when the story's timebox state code is not the closed key and the story's asset state
 * is below Closed. Initialize resolves both attribute paths once, and GetExpression ANDs the two
 * tests.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Determines whether a story can be broken down.
	///</summary>
	public class StoryIsBreakdownValid: IAttributeCalculation {
		IAttributeDefinition _timeboxstatecode;
		IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Boolean; } }

		public Expression GetExpression(ICalculationContext ctx) {
            // A story with no timebox yields a null state code here; how that null compares is
            // left to Predicate.IsNot.
            var timeboxNotClosed = Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression);
            var storyIsOpen = Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed);

            return Predicate.And(timeboxNotClosed, storyIsOpen);
		}
	}
}
