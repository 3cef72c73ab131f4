/*
 * Mirrors the follow check for unfollowing. It uses the same open-or-collaborator test on the
 * asset and the same rule that the instigating member is not flagged IsCollaborator in Member_Now.
 * The difference is that here the instigator must already be in the Followers subquery.
 * GetExpression ANDs these three parts using the definitions that Initialize resolved.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Validates that the member can unfollow this expression.
	///Open && is Following
	///</summary>
	public class CanUnfollowMember : IAttributeCalculation {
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
			var canUnfollow = Predicate.Or(
				Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed),
				Predicate.OfExpression(ctx.GetExpression(_isCollaborator)));

			// The instigator must already be among the followers.
			var isFollowing = Predicate.In(ctx.Instigator, (SubqueryExpression)ctx.GetExpression(_followers));

			// NotExists over this subquery is true when no Member_Now row has the instigator's ID
			// with IsCollaborator set, including when the row is missing.
			var notCollaborators = new SimpleSelectStatement();
			notCollaborators.From("Member_Now");
			notCollaborators.Where(Predicate.And(
				Predicate.Equal(notCollaborators["ID"], ctx.Instigator),
				Predicate.OfExpression(notCollaborators["IsCollaborator"])
			));

			return canUnfollow
				.And(isFollowing)
				.And(Predicate.NotExists(notCollaborators));
		}
	}
}
