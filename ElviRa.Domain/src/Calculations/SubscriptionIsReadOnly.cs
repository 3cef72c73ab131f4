/*
 * Reverses the base class's predicate, so it holds exactly when that base predicate does not.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class SubscriptionIsReadOnly : SubscriptionCanUpdateAndIsSubscriber {
        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            return base.GetPredicate(ctx).Reverse();
        }
    }
}
