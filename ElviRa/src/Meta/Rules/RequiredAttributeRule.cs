/*
 * Business rules that reject a save when a required attribute ends up empty. The base class builds
 * a throw guarded by a predicate on the attribute's final value, and leaves both the predicate and
 * the validation phase to subclasses. Single-valued attributes are checked for null as a
 * prevalidation, while multi-value relations are checked for an empty subquery as a
 * postvalidation. When a rule is used as a default-value rule, it throws the same error text
 * directly.
 */
namespace ElviRa.Meta.Rules {
    using System;
    using ElviRa.Relational;

    internal abstract class RequiredAttributeRuleBase : IDefaultRule, IBusinessRule {
        private IAttributeDefinition _attribdef;
        private string _name;
        private string _error;

        /// <summary>
        /// Names the rule "Required." plus the attribute token, and resolves the attribute again
        /// through the meta model by that token.
        /// </summary>
        protected RequiredAttributeRuleBase(IMetaModel meta, IAttributeDefinition attribdef) {
            Initialize(meta, "Required." + attribdef.Token, attribdef.Token);
        }

        protected RequiredAttributeRuleBase() {
        }

        #region IBusinessRule Members
        public void Initialize(IMetaModel meta, string name, string initializer) {
            _attribdef = meta.GetAttributeDefinition(initializer);
            _name = name;
            // The error text is fixed at initialization from the attribute's display name, so
            // DefaultValue and the generated throw report the same message.
            _error = "Violation'Required'" + _attribdef.DisplayName;
        }

        public string Name {
            get { return _name; }
        }

        public void Process(IBusinessRuleContext ctx) {
            ApplyRule(ctx, EnforceRequired(ctx.Final(_attribdef)));
        }

        private Statement EnforceRequired(Expression finalexpr) {
            Predicate pred = RequiredPredicate(finalexpr);
            return new IfStatement(pred, new ThrowStatement(_error));
        }

        protected abstract void ApplyRule(IBusinessRuleContext ctx, Statement enforceRequired);
        protected abstract Predicate RequiredPredicate(Expression finalexpr);
        #endregion

        #region IDefaultRule Members
        /// <summary>
        /// As a default rule it never supplies a value; it throws the required-violation error at
        /// once.
        /// </summary>
        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target) {
            throw new DataException(_error);
        }
        #endregion
    }

    internal class RequiredAttributeRule : RequiredAttributeRuleBase {
        public RequiredAttributeRule() {
        }

        public RequiredAttributeRule(IMetaModel meta, IAttributeDefinition attribdef) : base(meta, attribdef) {
        }

        protected override void ApplyRule(IBusinessRuleContext ctx, Statement enforceRequired) {
            ctx.AddPrevalidation(enforceRequired);
        }

        protected override Predicate RequiredPredicate(Expression finalexpr) {
            return Predicate.IsNull(finalexpr);
        }
    }

    internal class MultiRelationRequiredAttributeRule : RequiredAttributeRuleBase {
        public MultiRelationRequiredAttributeRule(IMetaModel meta, IAttributeDefinition attribdef) : base(meta, attribdef) { }

        protected override void ApplyRule(IBusinessRuleContext ctx, Statement enforceRequired) {
            ctx.AddPostvalidation(enforceRequired);
        }

        /// <summary>
        /// Casts the final expression to a subquery and fails when that subquery returns no rows.
        /// </summary>
        protected override Predicate RequiredPredicate(Expression finalexpr) {
            return Predicate.NotExists((SubqueryExpression)finalexpr);
        }
    }
}
