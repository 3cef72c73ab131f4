/*
 * Uses the attribute-definition defaults as they are, with no overrides.
 */
namespace ElviRa.Meta.Initializers
{
	public class SimpleAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
	}
}
