/*
 * Adds no members; new assets get exactly the inherited attribute-definition defaults.
 */
namespace ElviRa.Meta.Initializers
{
	public class PrincipalAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
	}
}
