/*
 * Resolves IsSent on the asset type named by the initializer; the post-validation condition is the
 * original IsSent value, so it is true for any change to a message already sent.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class MessageMustNotBeSent : RuleBase, IBusinessRule {
        private IAttributeDefinition MessageIsSent;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            MessageIsSent = meta.GetAssetType(initializer).GetAttributeDefinition("IsSent");
        }

        public void Process(IBusinessRuleContext ctx) {
            var condition = Predicate.OfExpression( ctx.Original(MessageIsSent));
            ctx.AddPostvalidation(ConditionalThrow(condition));
        }

    }
}
