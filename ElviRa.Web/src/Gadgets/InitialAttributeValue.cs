/*
 * Pairs an attribute definition with the typed value parsed for it from filter state.
 */
namespace ElviRa.Web.Gadgets
{
	public class InitialAttributeValue
	{
		public IAttributeDefinition AttributeDefinition { get; set; }
		public object Value { get; set; }
	}
}
