/*
 * Allows deleting a regression plan only when the inherited predicate holds and no non-deleted
 * regression suite remains under it.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the regression plan can be deleted
    /// </summary>
    public class RegressionPlanIsDeletable : CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted
    {
        IAttributeDefinition _suites;

        protected override void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer)
        {
            // The base PostInitialize must run first so the inherited attribute definitions are
            // resolved before GetPredicate uses them.
            base.PostInitialize(meta, assettype, initializer);

            _suites = assettype.GetAttributeDefinition("RegressionSuites[AssetState!='Deleted']");
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            // NotExists is true when the filtered suite subquery returns no rows, so suites that
            // are already deleted do not block deletion.
            return Predicate.And(
                base.GetPredicate(ctx),
                Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_suites)));
        }
    }
}
