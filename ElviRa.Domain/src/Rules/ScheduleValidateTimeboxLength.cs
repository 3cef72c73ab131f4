/*
 * Post-validation for Schedule: when TimeboxLength gets a new value, the condition compares its
 * final value with a default Duration literal and is true when they are equal.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class ScheduleValidateTimeboxLength : RuleBase {
        /// <summary>
        /// Built once per rule instance and typed as a fixed-length ANSI string for the comparison.
        /// </summary>
        private readonly Expression ZeroDuration = Expression.Literal(new Duration(), DbType.AnsiStringFixedLength);
        private IAttributeDefinition _timeboxLength;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _timeboxLength = meta.GetAttributeDefinition("Schedule.TimeboxLength");
        }

        public void Process(IBusinessRuleContext ctx) {
            if(ctx.HasNewValue(_timeboxLength)) {
                ctx.AddPostvalidation(
                    ConditionalThrow(
                        Predicate.Equal(ctx.Final(_timeboxLength), ZeroDuration)));
            }
        }
    }
}
