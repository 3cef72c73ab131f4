/*
 * Treats a build project as read-only unless it is both updatable and in a state below Dead.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class BuildProjectIsReadOnly : BuildProjectStateCheck
    {
        /// <summary>
        /// Static, so the Dead state's byte value is converted to an expression once and shared by
        /// every instance.
        /// </summary>
        private static readonly Expression _dead = (Expression)(byte)AssetState.Dead;
        private IAttributeDefinition _canUpdate;

        protected override void InternalInitialize(IAssetType assettype)
        {
            base.InternalInitialize(assettype);
            _canUpdate = assettype.GetAttributeDefinition("CanUpdate");
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            // NotAnd negates the pair, so either CanUpdate false or a state of Dead or higher
            // makes the result true.
            return Predicate.NotAnd(ctx.GetExpression(_canUpdate), Predicate.LessThan(ctx.GetExpression(_assetstate), _dead));
        }
    }
}
