/*
 * Rejects an expression image whose final content type is not a String value beginning with
 * "image/".
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class RestrictExpressionImageFileTypes : RuleBase, IBusinessRule {
        private IAttributeDefinition _contentType;
        private static readonly string imageType = "image/";

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _contentType = meta.GetAttributeDefinition("ExpressionImage.ContentType");
        }

        public void Process(IBusinessRuleContext ctx) {
            // This subquery finds the String row referenced by the content type and keeps it only
            // if its value has the prefix; the throw fires when no such row exists.
            var subQuery = new SimpleSelectStatement("String");
            subQuery.Where(Predicate.Is(subQuery["ID"], ctx.Final(_contentType)));
            subQuery.Where(Predicate.StartsWith(subQuery["Value"], imageType));
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExists(subQuery)));
        }
    }
}
