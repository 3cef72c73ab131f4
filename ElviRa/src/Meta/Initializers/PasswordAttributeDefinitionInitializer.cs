/*
 * Inherits everything: the base attribute-definition defaults apply unchanged, and context lists
 * return false.
 */
namespace ElviRa.Meta.Initializers
{
	public class PasswordAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
	}
}
