/*
 * Checks a key result's initial, target and critical values against its type before the change is
 * saved. Each type code is a literal compared with the final Type value. For combines that match
 * with the reversed requirement, so a throw fires only when the type matches and its requirement
 * fails. All five prevalidations are queued on every call, and those for other types evaluate
 * false.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class KeyResultTypeValuesConstraint : RuleBase, IBusinessRule {
        private IAttributeDefinition _type;
        private IAttributeDefinition _initialValue;
        private IAttributeDefinition _targetValue;
        private IAttributeDefinition _criticalValue;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            var keyResult = meta.GetAssetType("KeyResult");
            _type = keyResult.GetAttributeDefinition("Type");
            _initialValue = keyResult.GetAttributeDefinition("InitialValue");
            _targetValue = keyResult.GetAttributeDefinition("TargetValue");
            _criticalValue = keyResult.GetAttributeDefinition("CriticalValue");
        }

        public void Process(IBusinessRuleContext ctx) {
            var keyResultType = ctx.Final(_type);
            var initialValue = ctx.Final(_initialValue);
            var targetValue = ctx.Final(_targetValue);
            var criticalValue = ctx.Final(_criticalValue);

            // Example: with type IncreaseTo, initial 10 and target 5, 10 < 5 is false, its reverse
            // is true, and the first message is thrown.
            ctx.AddPrevalidation(For(keyResultType, IncreaseTo, initialValue < targetValue, "ShouldIncreaseTo'InitialValueShouldBeLessThanTargetValue"));
            ctx.AddPrevalidation(For(keyResultType, DecreaseTo, initialValue > targetValue, "ShouldDecreaseTo'InitialValueShouldBeGreaterThanTargetValue"));
            ctx.AddPrevalidation(For(keyResultType, StayAbove, criticalValue < targetValue, "ShouldStayAbove'CriticalValueShouldBeLessThanTargetValue"));
            ctx.AddPrevalidation(For(keyResultType, StayBelow, criticalValue > targetValue, "ShouldStayBelow'CriticalValueShouldBeGreaterThanTargetValue"));
            // AchievedOrNot allows exactly one pair: an initial value of zero and a target of one.
            ctx.AddPrevalidation(For(keyResultType, AchievedOrNot, initialValue.EqualTo(Expression.Zero()) & targetValue.EqualTo(Expression.One()), "AchievedOrNot'InitialAndTargetShouldBeZeroAndOne"));
        }

        /// <summary>
        /// Builds "type equals match AND NOT condition"; the message names the type and the broken
        /// requirement, separated by an apostrophe.
        /// </summary>
        private static IfStatement For(Expression keyResultType, Expression match, Predicate condition, string message) {
            return ConditionalThrow(keyResultType.EqualTo(match) & condition.Reverse(), message);
        }

        /// <summary>
        /// The type codes are written into the query as inline literals rather than parameters.
        /// </summary>
        private static readonly LiteralExpression IncreaseTo = Expression.Ansi((string)KeyResultTypeCode.IncreaseTo).DoNotParameterize();
        private static readonly LiteralExpression DecreaseTo = Expression.Ansi((string)KeyResultTypeCode.DecreaseTo).DoNotParameterize();
        private static readonly LiteralExpression StayAbove = Expression.Ansi((string)KeyResultTypeCode.StayAbove).DoNotParameterize();
        private static readonly LiteralExpression StayBelow = Expression.Ansi((string)KeyResultTypeCode.StayBelow).DoNotParameterize();
        private static readonly LiteralExpression AchievedOrNot = Expression.Ansi((string)KeyResultTypeCode.AchievedOrNot).DoNotParameterize();
    }
}
