/*
 * Resolves dimension specifications by subtype, through a constrained generic, or by name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus
{
	public interface IDimensionRegistry
	{
		T GetDimension<T>()
			where T : DimensionSpecification;

		DimensionSpecification GetDimension(string dimensionName);
	}
}
