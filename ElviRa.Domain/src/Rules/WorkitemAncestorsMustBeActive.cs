/*
 * Fails a workitem change when any of its ancestors in current WorkitemParentHierarchy rows has an
 * AssetState at or above Closed.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemAncestorsMustBeActive : RuleBase
	{
		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause assets = subquery.From("BaseAsset_Now");
			subquery.Select(Expression.Max(assets["AssetState"]));
			JoinClause hierarchy = assets.Join("WorkitemParentHierarchy");
			hierarchy.OnFieldEqual("DescendantID", ctx.ID);
			hierarchy.OnFieldsEqual("AncestorID", "ID");
			hierarchy.On(Predicate.IsNull(hierarchy["AuditEnd"]));
			// Distance of at least 1 excludes the workitem itself. Max over the ancestor states
			// means a single ancestor at or above Closed is enough to fail.
			hierarchy.On(Predicate.GreaterOrEqual(hierarchy["Distance"], 1));
			Expression x = Expression.Subquery(subquery);

			Predicate p = Predicate.GreaterOrEqual(x, (byte)AssetState.Closed);

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
