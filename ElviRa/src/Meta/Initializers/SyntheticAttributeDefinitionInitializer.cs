/*
 * Concrete synthetic-attribute initializer that adds nothing beyond the inherited
 * attribute-definition defaults.
 */
namespace ElviRa.Meta.Initializers
{
	public class SyntheticAttributeDefinitionInitializer : BaseSyntheticAttributeDefinitionInitializer
	{
	}
}
