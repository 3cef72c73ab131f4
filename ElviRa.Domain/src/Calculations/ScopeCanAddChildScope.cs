/*
 * Decides whether a scope may take a child scope, as a licensed boolean calculation. The rule is
 * picked at run time: a licensing configuration value names one of the protected instance methods
 * below. Impl finds that method by reflection and caches it, and InternalGetExpression invokes it
 * with the calculation context. Initialize must run first so both parent attribute definitions are
 * in place.
 */
using System.Reflection;
using ElviRa.Calculations;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScopeCanAddChildScope : LicensedCalculation
    {
        private IAttributeDefinition _scopeParentParent;
        private IAttributeDefinition _scopeParent;

        /// <summary>
        /// Cached reflection handle for the configured rule method, filled on the first use of
        /// Impl.
        /// </summary>
        private MethodInfo _impl;

        public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // Base initialization runs before the parent lookups.
            base.Initialize(meta, assetType, initializer);
            _scopeParent = assetType.GetAttributeDefinition("Parent");
            _scopeParentParent = assetType.GetAttributeDefinition("Parent.Parent");
        }

        public override AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        /// <summary>
        /// A literal true, supplied to the base class as its default result.
        /// </summary>
        protected override Expression DefaultResult
        {
            get { return Expression.Literal(true, System.Data.DbType.Boolean); }
        }

        private MethodInfo Impl
        {
            // The configured name must match a non-public instance method taking a single
            // ICalculationContext, such as Team or Catalyst. If no method matches, GetMethod
            // returns null, nothing is cached, and the later Invoke fails.
            get { return _impl ?? (_impl = _impl = GetType().GetMethod(LicensingSettings.GetConfigurationValue(ConfigurationKey.ScopeCanAddChildScopeImplementation), BindingFlags.Instance | BindingFlags.NonPublic)); }
        }

        protected override Expression InternalGetExpression(ICalculationContext ctx)
        {
            return (Expression) Impl.Invoke(this, new object[] { ctx });
        }

        //Describes logic when a Scope is a Team.
        protected Expression Team(ICalculationContext ctx)
        {
            // Passes only for a scope that has a parent but no grandparent. For example, a child
            // of a root scope passes, while a root scope or a grandchild fails.
            Predicate scopeHasParentScope = Predicate.IsNotNull(ctx.GetExpression(_scopeParent));
            Predicate teamHasParent = Predicate.IsNull(ctx.GetExpression(_scopeParentParent));

            Expression result = Predicate.And(scopeHasParentScope, teamHasParent);
            return result;
        }

        //Describes logic when a Scope is a Catalyst.
        protected Expression Catalyst(ICalculationContext ctx)
        {
            // Passes for any scope without a grandparent, so both a root scope and its direct
            // children pass.
            Expression result = Predicate.IsNull(ctx.GetExpression(_scopeParentParent));
            return result;
        }
    }
}
