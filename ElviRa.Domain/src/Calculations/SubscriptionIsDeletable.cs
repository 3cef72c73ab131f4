/*
 * Adds nothing of its own; all behavior comes from SubscriptionCanUpdateAndIsSubscriber.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class SubscriptionIsDeletable : SubscriptionCanUpdateAndIsSubscriber {}
}
