/*
 * Yields a boolean telling whether the instigating member may follow this asset. The asset must be
 * below Closed or marked IsCollaborator. The instigator must not already be among its followers.
 * The instigator's own Member_Now row must not be flagged IsCollaborator. Initialize resolves the
 * three attribute definitions, and GetExpression combines the three tests with AND.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Validates that the member can follow this expression.
	///Open && is Not Following
	///</summary>
	public class CanFollowMember: IAttributeCalculation {
		IAttributeDefinition _assetstate;
		IAttributeDefinition _followers;
		IAttributeDefinition _isCollaborator;

		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_followers = assetType.GetAttributeDefinition("Followers");
			_isCollaborator = assetType.GetAttributeDefinition("IsCollaborator");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			var canFollow = Predicate.Or(
				Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed),
				Predicate.OfExpression(ctx.GetExpression(_isCollaborator)));

			// The cast requires the Followers attribute to resolve to a subquery; any other
			// expression throws InvalidCastException here.
			var notFollowing = Predicate.NotIn(ctx.Instigator, (SubqueryExpression)ctx.GetExpression(_followers));

			// The subquery is tied to the instigator's ID, so NotExists is also true when the
			// instigator has no Member_Now row at all.
			var notCollaborators = new SimpleSelectStatement();
			notCollaborators.From("Member_Now");
			notCollaborators.Where(Predicate.And(
				Predicate.Equal(notCollaborators["ID"], ctx.Instigator),
				Predicate.OfExpression(notCollaborators["IsCollaborator"])
			));

			return canFollow
				.And(notFollowing)
				.And(Predicate.NotExists(notCollaborators));
		}
	}
}
