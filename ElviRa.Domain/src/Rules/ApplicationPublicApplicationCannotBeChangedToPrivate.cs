/*
 * Stops an application that was public from becoming private, by comparing the original and final
 * IsPublic values before the write.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Once public, an application may not be switched back to private.
    /// </summary>
    public class ApplicationPublicApplicationCannotBeChangedToPrivate : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _isPublic;

        /// <summary>
        /// Process depends on _isPublic, so initialization must run first.
        /// </summary>
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _isPublic = meta.GetAttributeDefinition("Application.IsPublic");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Only a change from true to false throws; making a private application public passes.
            ctx.AddPrevalidation(ConditionalThrow(
               Predicate.And(
                    Predicate.Equal(ctx.Final(_isPublic), false),
                    Predicate.Equal(ctx.Original(_isPublic), true))));
        }
    }
}
