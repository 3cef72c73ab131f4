/*
 * Abstract layer that adds no behavior; synthetic-attribute initializers derive from it.
 */
namespace ElviRa.Meta.Initializers
{
	public abstract class BaseSyntheticAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
	}
}
