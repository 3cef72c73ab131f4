/*
 * A subscription filter term that pairs an attribute definition with a value.
 */
namespace ElviRa.Domain.Eventing {
	public class SubscriptionTerm {
		public IAttributeDefinition Attribute;
		public object Value;

		public SubscriptionTerm(IAttributeDefinition attribute, object value) {
			Value = value;
			Attribute = attribute;
		}
	}
}
