/*
 * Adds nothing: uses the inherited attribute-definition defaults and rejects context lists.
 */
namespace ElviRa.Meta.Initializers
{
	public class CredentialsAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
	}
}
