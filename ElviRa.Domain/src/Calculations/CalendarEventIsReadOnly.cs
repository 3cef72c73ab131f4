/*
 * Marks a calendar event read-only whenever the requesting user, the context's instigator, is not
 * the event's Author.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class CalendarEventIsReadOnly : IAttributeCalculation
    {
        private IAttributeDefinition _author;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // Resolved from the meta model by qualified name, so assetType and initializer are
            // ignored here.
            _author = meta.GetAttributeDefinition("CalendarEvent.Author");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        /// <summary>
        /// Virtual, so subclasses can replace this author check.
        /// </summary>
        public virtual Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.IsNot(ctx.GetExpression(_author), ctx.Instigator);
        }
    }
}
